/*
 * Maps the SQLite table PRT_NivoKol through sqlite-net attributes and raises PropertyChanged so
 * bound views refresh when certain values change. Only Opis, Opom, Calc_Formula, Calc_Result,
 * BLB_Obdo and StDecKol notify; the rest are plain auto-properties whose changes reach no
 * listener. lStDecKol and lStringKol each wrap a single value and carry no table attribute.
 */
using SQLite;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaNix
{
    [Table("PRT_NivoKol")]
    public class PRT_NivoKol : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Left out of XML, so a row read back from XML arrives without a key and sqlite-net
        /// assigns one from the auto-increment on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int? IDNivoKol { get; set; }

        public int? IDNivo { get; set; }
        
        public int? IDS_NivoKolVrs { get; set; }

        public int Zap { get; set; }

        /// <summary>
        /// MaxLength sets the declared column size in the created table; SQLite itself does not cut
        /// longer strings.
        /// </summary>
        [MaxLength(50)]
        public string Sif { get; set; }
        [MaxLength(50)]
        public string Grp { get; set; }

        private string _Opis;

        [MaxLength(255)]
        public string Opis
        {
            get { return _Opis; }
            set
            {
                _Opis = value;
                // The string must match the property name exactly or listeners matching on it miss
                // the change; renaming the property means changing this string too.
                OnPropertyChanged("Opis");
            }
        }

        private string _Opom;
        [MaxLength(255)]
        public string Opom
        {
            get { return _Opom; }
            set
            {
                _Opom = value;
                OnPropertyChanged("Opom");
            }
        }

        //podatki za BIM

        [MaxLength(50)]
        public string BIM_PrjId { get; set; }
        [MaxLength(50)]
        public string BIM_ElementId { get; set; }
        [MaxLength(50)]
        public string BIM_Sif { get; set; }
        [MaxLength(50)]
        public string BIM_MeasureType { get; set; }
        public Decimal? BIM_Value { get; set; }


        //računsko mesto
        [MaxLength(10)]
        public string Calc_Operation { get; set; }

        private string _Calc_Formula;
        [MaxLength(50)]
        public string Calc_Formula
        {
            get { return _Calc_Formula; }
            set
            {
                _Calc_Formula = value;
                OnPropertyChanged("Calc_Formula");
            }
        }

        private Decimal? _Calc_Result;

        public Decimal? Calc_Result
        {
            get { return _Calc_Result; }
            set
            {
                _Calc_Result = value;
                OnPropertyChanged("Calc_Result");
            }
        }

        //podatki za elaborat
        public int? BLB_IDNivoList { get; set; }


        private string _BLB_Obdo;
        [MaxLength(50)]
        public string BLB_Obdo
        {
            get { return _BLB_Obdo; }
            set
            {
                _BLB_Obdo = value;
                OnPropertyChanged("BLB_Obdo");
            }
        }
        /// <summary>
        /// Result raises no notification, unlike Calc_Result, so a value set from code does not
        /// refresh a bound view.
        /// </summary>
        public Decimal? Result { get; set; }




        public decimal? BLB_KolObdMes { get; set; }
        public decimal? BLB_KolOdbSum { get; set; }




        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call makes raising with no subscribers a no-op instead of
            // throwing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string BIM_ElementGuid { get; set; }
        public string BIM_PrjGuid { get; set; }
        public int? StDecKol { get { return _StDecKol; } set { _StDecKol = value; OnPropertyChanged("StDecKol"); } }
        private int? _StDecKol;
        public int? _id_dok_Parent { get; set; }
    }

    public class lStDecKol
    {
        public int StDecKol { get; set; }
    }

    public class lStringKol
    {
        public string Naziv { get; set; }
    }

}
