/*
 * Moves partner price lists between a master web API, a bindable row model and an Excel workbook.
 * Each API method reads the PRTWPF_Web row marked isMaster from the local SQLite database, gets a
 * bearer token for it, sends one RestSharp request and closes the connection in finally. Read
 * methods log any failure and return the collection built so far, so the caller sees an error as
 * an empty result. Write methods report the outcome through a PovezavaOK. The Excel export and
 * import share one fixed sheet layout of 21 columns starting at row 9, so the two must change
 * together.
 */
using DevExpress.Mvvm;
using GemBox.Spreadsheet;
using Microsoft.Win32;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using EltaNix.Common;
using static EltaNix.Common.WebApiConnect;

namespace EltaNix.Common
{
    /// <summary>
    /// Holds only static methods, nested data classes and the logger, so calls share no state
    /// except the local database and the token that WebApiConnect provides.
    /// </summary>
    public class WebApiConnectViri
    {
        /// <summary>
        /// Shared by every API method. Each catch block logs the exception under a "WebAPI -
        /// &lt;method name&gt;" message before turning it into an empty result or a failed
        /// PovezavaOK.
        /// </summary>
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        #region Razredi
        /// <summary>
        /// Partner row as returned by ListOfPartners. IzvozCenikaXLS writes its Naziv, Kraj and
        /// Naslov into the workbook header. StringLength is only metadata, and nothing in these
        /// methods checks it.
        /// </summary>
        public class PRTWPF_PoslPar
        {
            public int? id { get; set; }
            public int? IDS_PoslPar { get; set; }
            [StringLength(250)]
            public string Naziv { get; set; }
            [StringLength(250)]
            public string Kraj { get; set; }
            [StringLength(250)]
            public string Naslov { get; set; }
        }
        /// <summary>
        /// Carries only an id. WebApiCenikObjavi sends a list of these as its JSON body.
        /// </summary>
        public class PRTWPF_PoslPar_Delete
        {
            public int? id { get; set; }
        }
        /// <summary>
        /// JSON body of the PricesDelete call in WebApiCenikDelete: one partner id plus the ids of
        /// the price rows, serialized with the property names as written, for example
        /// {"PRTWPF_PoslParId":4,"id":[10,11]}.
        /// </summary>
        public class PRTWPF_PoslParCene_Delete
        {
            public int PRTWPF_PoslParId { get; set; }
            public List<int> id { get; set; }
        }
        /// <summary>
        /// JSON body of PricesRecount: one partner id and a list of id/Zap pairs, so each row's new
        /// order number travels with its own id, for example [{"id":5,"Zap":1},{"id":9,"Zap":2}].
        /// </summary>
        public class PRTWPF_PoslParCene_Recount
        {
            public int PRTWPF_PoslParId { get; set; }
            public List<PRTWPF_PoslParCene_Prestevilci> id { get; set; }
        }
        public class PRTWPF_PoslParCene_Prestevilci
        {
            public int? id { get; set; }
            public int? Zap { get; set; }
        }
        /// <summary>
        /// Classification entry from ListOfKlasifikacija. IDS_Klas is the only non-nullable field,
        /// so if the JSON leaves it out it deserializes as 0 rather than null.
        /// </summary>
        public class PRTWPF_Viri_Klasifikacija
        {
            public int IDS_Klas { get; set; }
            public int? IDS_KlasPrej { get; set; }
            public string Opis { get; set; }
            public int? IsBold { get; set; }
        }
        /// <summary>
        /// Pair of nullable ids returned by ViriDefault; either may come back null.
        /// </summary>
        public class PRTWPF_ViriDef
        {
            public Int32? IDS_Faza { get; set; }
            public Int32? IDS_Klas { get; set; }
        }
        /// <summary>
        /// One price-list row bound to the UI. Each notifying setter compares the new value with
        /// its backing field and raises PropertyChanged only when they differ, so assigning the
        /// same value twice notifies once. Byte arrays and byte lists compare by reference, so a
        /// new array with identical content still notifies. StringLength, Range and Display are
        /// metadata for whatever shows or validates the row. The setters store out-of-range or
        /// over-long values unchanged.
        /// </summary>
        public class PRTWPF_PoslPar_Cenik : INotifyPropertyChanged
        {
            /// <summary>
            /// Three states: null on a newly constructed row (including every row built by
            /// UvozCenika), and false after WebApiVrniCenike loads the row. No method here sets it
            /// to true.
            /// </summary>
            public bool? IsDirtyRow
            {
                get { return _IsDirtyRow; }
                set
                {
                    if (_IsDirtyRow != value)
                    {
                        _IsDirtyRow = value;
                        NotifyPropertyChanged("IsDirtyRow");
                    }
                }
            }
            /// <summary>
            /// Filled with a fresh Guid when the object is constructed. It has no link to id, which
            /// stays null for rows imported from an Excel row with an empty id cell.
            /// </summary>
            public Guid RowGuid { get; set; } = Guid.NewGuid();
            /// <summary>
            /// Server id of the row. UvozCenika reads it from column index 20, the same column
            /// IzvozCenikaXLS writes, and leaves it null when that cell is empty.
            /// </summary>
            public int? id
            {
                get { return _id; }
                set
                {
                    if (_id != value)
                    {
                        _id = value;
                        NotifyPropertyChanged("id");
                    }
                }
            }
            public int? PRTWPF_PoslParId
            {
                get { return _PRTWPF_PoslParId; }
                set
                {
                    if (_PRTWPF_PoslParId != value)
                    {
                        _PRTWPF_PoslParId = value;
                        NotifyPropertyChanged("PRTWPF_PoslParId");
                    }
                }
            }
            /// <summary>
            /// The Display Order values (100, 105, 110, ...) rank properties for a generated
            /// editor. They do not set the Excel column order, which is fixed by the indexes in
            /// IzvozCenikaXLS and UvozCenika.
            /// </summary>
            [LocalizedCategory("ViriVGrupaOznaka", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriZap", Order = 100)]
            public int? Zap
            {
                get { return _Zap; }
                set
                {
                    if (_Zap != value)
                    {
                        _Zap = value;
                        NotifyPropertyChanged("Zap");
                    }
                }
            }
            [StringLength(250)]
            [LocalizedCategory("ViriVGrupaOznaka", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriOzn", Order = 105)]
            public string Ozn
            {
                get { return _ozn; }
                set
                {
                    if (_ozn != value)
                    {
                        _ozn = value;
                        NotifyPropertyChanged("Ozn");
                    }
                }
            }
            [StringLength(250)]
            [LocalizedCategory("ViriVGrupaOznaka", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriEAN", Order = 110)]
            public string EAN
            {
                get { return _EAN; }
                set
                {
                    if (_EAN != value)
                    {
                        _EAN = value;
                        NotifyPropertyChanged("EAN");
                    }
                }
            }
            /// <summary>
            /// IzvozCenikaXLS compares this value with 14130 to decide which rows to leave out of
            /// the workbook. It is not written to or read from any sheet column.
            /// </summary>
            [LocalizedCategory("ViriVGrupaFaza", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriIDS_Faza", Order = 150)]
            public int? IDS_Faza
            {
                get { return _IDS_Faza; }
                set
                {
                    if (_IDS_Faza != value)
                    {
                        _IDS_Faza = value;
                        NotifyPropertyChanged("IDS_Faza");
                    }
                }
            }
            [LocalizedCategory("ViriVGrupaOsnovniPodatki", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriNaziv", Order = 200)]
            public string Naziv
            {
                get { return _Naziv; }
                set
                {
                    if (_Naziv != value)
                    {
                        _Naziv = value;
                        NotifyPropertyChanged("Naziv");
                    }
                }
            }
            [StringLength(10)]
            [LocalizedCategory("ViriVGrupaOsnovniPodatki", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriIDS_MerEnot_SourceID", Order = 205)]
            public string IDS_MerEnot_SourceID
            {
                get { return _IDS_MerEnot_SourceID; }
                set
                {
                    if (_IDS_MerEnot_SourceID != value)
                    {
                        _IDS_MerEnot_SourceID = value;
                        NotifyPropertyChanged("IDS_MerEnot_SourceID");
                    }
                }
            }



            /// <summary>
            /// Transport form of the picture. WebApiVrniCenike copies lSli into Sli byte for byte,
            /// but it treats lSliMin as compressed data and passes it through
            /// WebApiMetode.DecompressAndDeserialize before assigning SliMin.
            /// </summary>
            public List<byte> lSli
            {
                get { return _lSli; }
                set
                {
                    if (_lSli != value)
                    {
                        _lSli = value;
                        NotifyPropertyChanged("lSli");
                    }
                }
            }
            public List<byte> lSliMin
            {
                get { return _lSliMin; }
                set
                {
                    if (_lSliMin != value)
                    {
                        _lSliMin = value;
                        NotifyPropertyChanged("lSliMin");
                    }
                }
            }

            /// <summary>
            /// Picture-changed marker. The SliMin setter writes true to the backing field while
            /// SliUrejanje is on, and WebApiVrniCenike resets it to false after a load. A newly
            /// constructed row starts with null.
            /// </summary>
            public bool? SliUrejanjePELVONOR
            {
                get { return _SliUrejanjePELVONOR; }
                set
                {
                    if (_SliUrejanjePELVONOR != value)
                    {
                        _SliUrejanjePELVONOR = value;
                        NotifyPropertyChanged("SliUrejanjePELVONOR");
                    }
                }
            }
            /// <summary>
            /// Only stores and notifies. The resizing happens in the SliMin setter, which assigns
            /// the larger copy through this property.
            /// </summary>
            public byte[] Sli
            {
                get { return _Sli; }
                set
                {
                    if (_Sli != value)
                    {
                        _Sli = value;
                        NotifyPropertyChanged("Sli");
                    }
                }
            }
            /// <summary>
            /// False by default, so rows built by the JSON deserializer or by UvozCenika keep
            /// picture bytes exactly as assigned until something sets this to true.
            /// </summary>
            public bool SliUrejanje
            {
                get { return _SliUrejanje; }
                set
                {
                    if (_SliUrejanje != value)
                    {
                        _SliUrejanje = value;
                        NotifyPropertyChanged("SliUrejanje");
                    }
                }
            }
            [LocalizedCategory("ViriVGrupaOsnovniPodatki", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriSli", Order = 210)]
            public byte[] SliMin
            {
                get { return _SliMin; }
                set
                {
                    if (_SliMin != value)
                    {
                        // With SliUrejanje on, an assigned picture is not stored as given. It is
                        // decoded and resampled twice: the 300x300 copy goes to Sli and the 80x80
                        // copy to SliMin. The flag SliUrejanjePELVONOR then marks the picture as
                        // changed. With the flag off, the bytes are stored unchanged. Loading
                        // relies on that, because it assigns already-prepared thumbnails.
                        if (SliUrejanje)
                        {
                            if (value != null)
                            {
                                // The stream is rewound to 0 after writing because
                                // Image.FromStream reads from the current position; left at the
                                // end, it would find no image data.
                                MemoryStream ms = new MemoryStream();
                                ms.Write(value, 0, value.Length);
                                ms.Position = 0;
                                // Image.FromStream throws for bytes that GDI+ cannot read as an
                                // image. The exception leaves the setter before any field has
                                // changed, so the old picture stays in place.
                                System.Drawing.Image orgPicture = System.Drawing.Image.FromStream(ms);
                                System.Drawing.Image newPictureA = DataAccess.ResizeImage(orgPicture, 300, 300);
                                System.Drawing.Image newPictureB = DataAccess.ResizeImage(orgPicture, 80, 80);

                                // ImageConverter turns each resized Image back into a byte array.
                                // The larger array goes to Sli through its property, so Sli raises
                                // its own notification. The smaller one is written straight to
                                // _SliMin, because assigning SliMin here would re-enter this
                                // setter.
                                System.Drawing.ImageConverter converter = new System.Drawing.ImageConverter();
                                byte[] newImageRAW = (byte[])converter.ConvertTo(newPictureA, typeof(byte[]));
                                byte[] newImageMinRAW = (byte[])converter.ConvertTo(newPictureB, typeof(byte[]));

                                _SliMin = newImageMinRAW;
                                NotifyPropertyChanged("SliMin");

                                Sli = newImageRAW;
                                // SliUrejanjePELVONOR is set through the field, so no change
                                // notification is raised for it.
                                _SliUrejanjePELVONOR = true;
                            }
                            else
                            {
                                // A null picture clears both copies. Only SliMin raises a
                                // notification, because _Sli is cleared through its field.
                                _SliMin = null;
                                _Sli = null;
                                NotifyPropertyChanged("SliMin");
                                _SliUrejanjePELVONOR = true;
                            }
                        }
                        else
                        {
                            // With editing off, the value is kept exactly as given and
                            // SliUrejanjePELVONOR is left as it was.
                            _SliMin = value;
                            NotifyPropertyChanged("SliMin");
                        }
                    }
                }
            }
            [LocalizedCategory("ViriVGrupaOsnovniPodatki", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriIDS_Val_SourceID", Order = 215)]
            [StringLength(10)]
            public string IDS_Val_SourceID
            {
                get { return _IDS_Val_SourceID; }
                set
                {
                    if (_IDS_Val_SourceID != value)
                    {
                        _IDS_Val_SourceID = value;
                        NotifyPropertyChanged("IDS_Val_SourceID");
                    }
                }
            }
            /// <summary>
            /// Range(0, 100) is metadata only. The setter accepts any decimal, so a value such as
            /// 120 read from Excel is stored and later sent unchanged.
            /// </summary>
            [Range(0, 100)]
            [LocalizedCategory("ViriVGrupaOsnovniPodatki", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriProcDDV", Order = 220)]
            public decimal? ProcDDV
            {
                get { return _ProcDDV; }
                set
                {
                    if (_ProcDDV != value)
                    {
                        _ProcDDV = value;
                        NotifyPropertyChanged("ProcDDV");
                    }
                }
            }
            [LocalizedCategory("ViriVGrupaOsnovniPodatki", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriProizvajalec", Order = 225)]
            [StringLength(250)]
            public string Proizvajalec
            {
                get { return _Proizvajalec; }
                set
                {
                    if (_Proizvajalec != value)
                    {
                        _Proizvajalec = value;
                        NotifyPropertyChanged("Proizvajalec");
                    }
                }
            }
            /// <summary>
            /// UvozCenika fills this with Convert.ToDateTime in the current culture, so the same
            /// cell text can turn into different dates on machines with different regional
            /// settings.
            /// </summary>
            [LocalizedCategory("ViriVGrupaOsnovniPodatki", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriDatCenaOd", Order = 230)]
            public DateTime? DatCenaOd
            {
                get { return _DatCenaOd; }
                set
                {
                    if (_DatCenaOd != value)
                    {
                        _DatCenaOd = value;
                        NotifyPropertyChanged("DatCenaOd");
                    }
                }
            }

            [LocalizedCategory("ViriVGrupaOsnovniPodatki", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriSkupina", Order = 235)]
            [StringLength(250)]
            public string Skupina
            {
                get { return _Skupina; }
                set
                {
                    if (_Skupina != value)
                    {
                        _Skupina = value;
                        NotifyPropertyChanged("Skupina");
                    }
                }
            }

            //Osnovni cenik
            [LocalizedCategory("ViriGrupaCenik", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriDobava", Order = 250)]
            [StringLength(250)]
            public string Dobava
            {
                get { return _Dobava; }
                set
                {
                    if (_Dobava != value)
                    {
                        _Dobava = value;
                        NotifyPropertyChanged("Dobava");
                    }
                }
            }
            /// <summary>
            /// The upper bound 9999999999.0 is metadata only. The three price groups (Dobava, Cena
            /// and ProcenPopusta, then the 2 and 3 variants) have the same shape and map to sheet
            /// columns 10 to 18 in that order.
            /// </summary>
            [Range(0.0, 9999999999.0)]
            [LocalizedCategory("ViriGrupaCenik", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriCena", Order = 255)]
            public decimal? Cena
            {
                get { return _Cena; }
                set
                {
                    if (_Cena != value)
                    {
                        _Cena = value;
                        NotifyPropertyChanged("Cena");
                    }
                }
            }
            [LocalizedCategory("ViriGrupaCenik", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriProcenPopusta", Order = 260)]
            [Range(0, 100)]
            public decimal? ProcenPopusta
            {
                get { return _ProcenPopusta; }
                set
                {
                    if (_ProcenPopusta != value)
                    {
                        _ProcenPopusta = value;
                        NotifyPropertyChanged("ProcenPopusta");
                    }
                }
            }
            //Cenik alternativa1
            [LocalizedCategory("ViriGrupaCenikAlternativa1", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriDobava2", Order = 300)]
            [StringLength(250)]
            public string Dobava2
            {
                get { return _Dobava2; }
                set
                {
                    if (_Dobava2 != value)
                    {
                        _Dobava2 = value;
                        NotifyPropertyChanged("Dobava2");
                    }
                }
            }
            [LocalizedCategory("ViriGrupaCenikAlternativa1", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriCena2", Order = 305)]
            [Range(0.0, 9999999999.0)]
            public decimal? Cena2
            {
                get { return _Cena2; }
                set
                {
                    if (_Cena2 != value)
                    {
                        _Cena2 = value;
                        NotifyPropertyChanged("Cena2");
                    }
                }
            }
            [LocalizedCategory("ViriGrupaCenikAlternativa1", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriProcenPopusta2", Order = 310)]
            [Range(0, 100)]
            public decimal? ProcenPopusta2
            {
                get { return _ProcenPopusta2; }
                set
                {
                    if (_ProcenPopusta2 != value)
                    {
                        _ProcenPopusta2 = value;
                        NotifyPropertyChanged("ProcenPopusta2");
                    }
                }
            }
     
            //Cenik alternativa2
            [LocalizedCategory("ViriGrupaCenikAlternativa2", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriDobava3", Order = 350)]
            [StringLength(250)]
            public string Dobava3
            {
                get { return _Dobava3; }
                set
                {
                    if (_Dobava3 != value)
                    {
                        _Dobava3 = value;
                        NotifyPropertyChanged("Dobava3");
                    }
                }
            }
            [LocalizedCategory("ViriGrupaCenikAlternativa2", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriCena3", Order = 355)]
            [Range(0.0, 9999999999.0)]
            public decimal? Cena3
            {
                get { return _Cena3; }
                set
                {
                    if (_Cena3 != value)
                    {
                        _Cena3 = value;
                        NotifyPropertyChanged("Cena3");
                    }
                }
            }
            [LocalizedCategory("ViriGrupaCenikAlternativa2", typeof(EltaNix.Properties.Resources))]
            [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "ViriProcenPopusta3", Order = 360)]
            [Range(0, 100)]
            public decimal? ProcenPopusta3
            {
                get { return _ProcenPopusta3; }
                set
                {
                    if (_ProcenPopusta3 != value)
                    {
                        _ProcenPopusta3 = value;
                        NotifyPropertyChanged("ProcenPopusta3");
                    }
                }
            }
            [StringLength(250)]
            public int? IDS_Klas
            {
                get { return _IDS_Klas; }
                set
                {
                    if (_IDS_Klas != value)
                    {
                        _IDS_Klas = value;
                        NotifyPropertyChanged("IDS_Klas");
                    }
                }
            }
            /// <summary>
            /// Display text beside the IDS_Klas id. Neither value is written to or read from the
            /// Excel sheet.
            /// </summary>
            public string IDS_Klas_naziv
            {
                get { return _IDS_Klas_naziv; }
                set
                {
                    if (_IDS_Klas_naziv != value)
                    {
                        _IDS_Klas_naziv = value;
                        NotifyPropertyChanged("IDS_Klas_naziv");
                    }
                }
            }

            public int? IDS_MatSif
            {
                get { return _IDS_MatSif; }
                set
                {
                    if (_IDS_MatSif != value)
                    {
                        _IDS_MatSif = value;
                        NotifyPropertyChanged("IDS_MatSif");
                    }
                }
            }
            /// <summary>
            /// Display text beside IDS_MatSif. Like the classification pair, it stays out of the
            /// Excel layout.
            /// </summary>
            public string IDS_MatSif_naziv
            {
                get { return _IDS_MatSif_naziv; }
                set
                {
                    if (_IDS_MatSif_naziv != value)
                    {
                        _IDS_MatSif_naziv = value;
                        NotifyPropertyChanged("IDS_MatSif_naziv");
                    }
                }
            }
            /// <summary>
            /// Plain auto-property, unlike the properties around it, so changing it raises no
            /// PropertyChanged.
            /// </summary>
            public decimal? EmPret { get; set; }
            [StringLength(250)]
            public string Opomba
            {
                get { return _Opomba; }
                set
                {
                    if (_Opomba != value)
                    {
                        _Opomba = value;
                        NotifyPropertyChanged("Opomba");
                    }
                }
            }
            /// <summary>
            /// Per-row error text. It notifies like the other fields, so a bound view updates when
            /// it is set.
            /// </summary>
            public string Err
            {
                get { return _Err; }
                set
                {
                    if (_Err != value)
                    {
                        _Err = value;
                        NotifyPropertyChanged("Err");
                    }
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Public, so the SliMin setter and outside code can raise a change for any named
            /// property. The null check skips raising when no handler is attached. The string must
            /// match the property name exactly for bindings to react.
            /// </summary>
            public void NotifyPropertyChanged(string propName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            #region deklaracija
            string _ozn;
            int? _id;
            int? _PRTWPF_PoslParId;
            int? _Zap;
            string _EAN;
            int? _IDS_Faza;
            string _Naziv;
            string _IDS_MerEnot_SourceID;
            byte[] _Sli;
            byte[] _SliMin;
            string _IDS_Val_SourceID;
            decimal? _ProcDDV;
            string _Proizvajalec;
            string _Dobava;
            decimal? _Cena;
            decimal? _ProcenPopusta;
            string _Dobava2;
            decimal? _Cena2;
            decimal? _ProcenPopusta2;
            string _Dobava3;
            decimal? _Cena3;
            decimal? _ProcenPopusta3;
            int? _IDS_Klas;
            string _IDS_Klas_naziv;
            int? _IDS_MatSif;
            string _IDS_MatSif_naziv;
            decimal? _EmPret;
            string _Skupina;
            string _Opomba;
            DateTime? _DatCenaOd;
            List<byte> _lSli = null;
            List<byte> _lSliMin = null;
            bool? _IsDirtyRow = null;
            string _Err = null;
            bool? _SliUrejanjePELVONOR = null;
            #endregion deklaracija
            bool _SliUrejanje = false;
        }
        /// <summary>
        /// Response shape of PricesMerge. WebApiCenikInsertUpdate copies its string field
        /// PRTWPF_PoslPar_Cenik into PovezavaOK.NewId. Being private, it is visible only inside
        /// this class.
        /// </summary>
        private class PelvonorNarociloResult
        {
            public bool Success { get; set; }
            public string ErrMes { get; set; }
            public string PRTWPF_PoslPar_Cenik { get; set; }
        }
        /// <summary>
        /// One historical price state of a price row, linked by PRTWPF_PoslPar_CenikId. It mirrors
        /// the three price groups and the phase of PRTWPF_PoslPar_Cenik, using plain
        /// auto-properties without change notification.
        /// </summary>
        public class PRTWPF_PoslPar_Zgodovina
        {
            public int? id { get; set; }
            public int? PRTWPF_PoslPar_CenikId { get; set; }
            public DateTime? DatCenaOd { get; set; }
            [StringLength(250)]
            public string Dobava { get; set; }
            [StringLength(250)]
            public string Dobava2 { get; set; }
            [StringLength(250)]
            public string Dobava3 { get; set; }
            public decimal? Cena { get; set; }
            public decimal? Cena2 { get; set; }
            public decimal? Cena3 { get; set; }
            public decimal? ProcenPopusta { get; set; }
            public decimal? ProcenPopusta2 { get; set; }
            public decimal? ProcenPopusta3 { get; set; }
            public int? IDS_Faza { get; set; }
        }
        #endregion Razredi z WebApi

        /// <summary>
        /// Fetches every partner with a GET to ListOfPartners. The path, including its leading
        /// slash, is appended to HttpAddress as it is. Any failure yields an empty list after
        /// logging.
        /// </summary>
        public static List<PRTWPF_PoslPar> WebApiVrniSeznamPartnerjev()
        {
            List<PRTWPF_PoslPar> ss = new List<PRTWPF_PoslPar>();
            string s;
            // The local connection is needed only to read the master PRTWPF_Web row. The finally
            // block closes it on every path, including the early throws below.
            var _Conn = mFunctions.SQLConnection();
            try
            {
                string sPrevod = ((Application.Current as App).pCulture).ToString();
                // Only the first row with isMaster true is used. If several rows are marked, which
                // one comes first depends on the order SQLite returns them in.
                var parentWeb = _Conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (parentWeb == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                // WebApiGetTokenString comes from WebApiConnect through the using static import.
                // An empty or null token stops the method before any HTTP call.
                s = WebApiGetTokenString(parentWeb._id);
                if (string.IsNullOrEmpty(s))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }
                var client = new RestClient(string.Format("{0}{1}", parentWeb.HttpAddress, "/api/Viri/ListOfPartners"));
                var request = new RestRequest("", Method.GET);
                // Timeout in milliseconds, read from the WebApiTimeout app setting on each call. A
                // missing key makes ToString throw and a non-numeric value makes Convert.ToInt32
                // throw; both end in the catch block.
                request.Timeout = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                // string.Format receives one already-joined string here, so the header value is
                // simply "Bearer " followed by the token.
                request.AddParameter("Authorization", string.Format("Bearer " + s), ParameterType.HttpHeader);
                IRestResponse<List<PRTWPF_PoslPar>> response = client.Execute<List<PRTWPF_PoslPar>>(request);
                // RestSharp reports StatusCode 0 when no HTTP response arrived, for example on a
                // connection failure or a timeout. The literal "Timeout" is used only when
                // RestSharp gave no message of its own.
                if (response.StatusCode == 0)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), parentWeb.HttpAddress));
                }
                // A success status other than 200, for example 204, adds nothing and returns an
                // empty list without logging anything.
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        foreach (PRTWPF_PoslPar o in response.Data)
                        {
                            ss.Add(o);
                        }
                    }
                }
                else
                { //Error
                    string err = string.Empty;
                    // The error body is read as ASP.NET Web API ModelState JSON. Each message
                    // under the empty-string key is joined with a newline, then RestSharp's
                    // ErrorMessage is appended. Messages "A" and "B" with no ErrorMessage give
                    // "A", NewLine, "B". A body without that shape makes the dynamic lookup throw,
                    // and the catch logs that exception in place of these messages.
                    dynamic responseContent = JsonConvert.DeserializeObject<dynamic>(response.Content);
                    foreach (var value in responseContent["ModelState"][""]) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", value.Value); }
                    if (!string.IsNullOrEmpty(response.ErrorMessage)) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", response.ErrorMessage); }
                    throw new Exception(err);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. The caller gets the list as built so far, which is
                // empty for every failure that happens before the copy loop.
                nlog.Error(ex, "WebAPI - WebApiVrniSeznamPartnerjev");
            }
            finally
            {
                _Conn.Close();
            }
            return ss;
        }
        /// <summary>
        /// Loads one page of a partner's price rows from ListOfPrices, filtered by classification,
        /// Ozn and Naziv. Offset and Fetch pass straight through to the server. The returned rows
        /// have their pictures converted and their change flags cleared, ready for binding.
        /// </summary>
        public static ObservableCollection<PRTWPF_PoslPar_Cenik> WebApiVrniCenike(int PoslParId, int? IDS_Klas, bool UpostevajFilter, bool PrikaziCelotnoSkupino, 
            bool PrikaziSlike, int? Offset, int? Fetch, string Ozn, string Naziv)
        {
            ObservableCollection<PRTWPF_PoslPar_Cenik> cenik = new ObservableCollection<PRTWPF_PoslPar_Cenik>();
            string s;
            int? IDS_KlasPrikazi = null;
            var _Conn = mFunctions.SQLConnection();
            try
            {
                string sPrevod = ((Application.Current as App).pCulture).ToString();
                var parentWeb = _Conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (parentWeb == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                s = WebApiGetTokenString(parentWeb._id);
                if (string.IsNullOrEmpty(s))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }
                // Filter resolution, traced for IDS_Klas = 7. With the filter off, both IDS_Klas
                // and IDS_KlasOtroci are sent as null, whatever PrikaziCelotnoSkupino says. With
                // the filter on and the whole group off, 7 and 7 are sent. With the filter on and
                // the whole group on, 7 and null are sent, because IDS_KlasPrikazi keeps its
                // initial null.
                if (!UpostevajFilter)
                {
                    IDS_Klas = null;
                }
                if (!PrikaziCelotnoSkupino)
                {
                    if (!UpostevajFilter)
                    {
                        IDS_KlasPrikazi = null;
                    }
                    else
                    {
                        IDS_KlasPrikazi = IDS_Klas;
                    }
                }
                var client = new RestClient(string.Format("{0}{1}", parentWeb.HttpAddress, "/api/Viri/ListOfPrices"));
                var request = new RestRequest("", Method.GET);
                // A fixed 300000 ms (five minutes) is used here, not the WebApiTimeout app setting
                // that the other calls read.
                request.Timeout = 300000;
                request.AddParameter("PoslParId", PoslParId);
                request.AddParameter("IDS_Klas", IDS_Klas);
                request.AddParameter("IDS_KlasOtroci", IDS_KlasPrikazi);
                // The picture switch travels as 1 or 0, not as true or false.
                request.AddParameter("PrikaziSlike", PrikaziSlike ? 1 : 0);
                request.AddParameter("Offset", Offset);
                request.AddParameter("Fetch", Fetch);
                request.AddParameter("Ozn", Ozn);
                request.AddParameter("Naziv", Naziv);
                request.AddParameter("Authorization", string.Format("Bearer " + s), ParameterType.HttpHeader);
                IRestResponse<List<PRTWPF_PoslPar_Cenik>> response = client.Execute<List<PRTWPF_PoslPar_Cenik>>(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), parentWeb.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        foreach (PRTWPF_PoslPar_Cenik o in response.Data)
                        {
                            // SliUrejanje is switched off before the picture properties are
                            // touched. This makes the SliMin setter store the decompressed
                            // thumbnail as it is, instead of resizing it again and marking the row
                            // as edited.
                            o.SliUrejanje = false;
                            if (o.lSli != null) { o.Sli = o.lSli.ToArray(); }
                            // lSli is copied as raw bytes, while lSliMin goes through
                            // DecompressAndDeserialize. An exception there ends the loop, and the
                            // caller receives only the rows added before it.
                            if (o.lSliMin != null) { o.SliMin = WebApiMetode.DecompressAndDeserialize<byte[]>(o.lSliMin.ToArray()); }
                            // Both flags are set after the picture assignments, so a loaded row
                            // starts as unchanged and carries false rather than the null of a new
                            // instance.
                            o.IsDirtyRow = false;
                            o.SliUrejanjePELVONOR = false;
                            cenik.Add(o);
                        }
                    }
                }
                else
                { //Error
                    string err = string.Empty;
                    dynamic responseContent = JsonConvert.DeserializeObject<dynamic>(response.Content);
                    foreach (var value in responseContent["ModelState"][""]) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", value.Value); }
                    if (!string.IsNullOrEmpty(response.ErrorMessage)) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", response.ErrorMessage); }
                    throw new Exception(err);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - WebApiVrniCenike");
            }
            finally
            {
                _Conn.Close();
            }
            return cenik;
        }
        /// <summary>
        /// Gets a partner's classification list from ListOfKlasifikacija. The UI culture name (for
        /// example "en-US") is sent as IDS_Jez_SourceID. Rows keep the server's order in the
        /// returned collection.
        /// </summary>
        public static ObservableCollection<PRTWPF_Viri_Klasifikacija> WebApiVrniKlasifikacijo(int PoslParId)
        {
            ObservableCollection<PRTWPF_Viri_Klasifikacija> cenik = new ObservableCollection<PRTWPF_Viri_Klasifikacija>();
            string s;
            var _Conn = mFunctions.SQLConnection();
            try
            {
                string sPrevod = ((Application.Current as App).pCulture).ToString();
                var parentWeb = _Conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (parentWeb == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                s = WebApiGetTokenString(parentWeb._id);
                if (string.IsNullOrEmpty(s))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }
                var client = new RestClient(string.Format("{0}{1}", parentWeb.HttpAddress, "/api/Viri/ListOfKlasifikacija"));
                var request = new RestRequest("", Method.GET);
                request.Timeout = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddParameter("PoslParId", PoslParId);
                // sPrevod is the ToString of the application's pCulture, so the exact text sent
                // depends on that object's type.
                request.AddParameter("IDS_Jez_SourceID", sPrevod);
                request.AddParameter("Authorization", string.Format("Bearer " + s), ParameterType.HttpHeader);
                IRestResponse<List<PRTWPF_Viri_Klasifikacija>> response = client.Execute<List<PRTWPF_Viri_Klasifikacija>>(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), parentWeb.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        foreach (PRTWPF_Viri_Klasifikacija o in response.Data)
                        {
                            cenik.Add(o);
                        }
                    }
                }
                else
                { //Error
                    string err = string.Empty;
                    dynamic responseContent = JsonConvert.DeserializeObject<dynamic>(response.Content);
                    foreach (var value in responseContent["ModelState"][""]) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", value.Value); }
                    if (!string.IsNullOrEmpty(response.ErrorMessage)) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", response.ErrorMessage); }
                    throw new Exception(err);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - WebApiVrniKlasifikacijo");
            }
            finally
            {
                _Conn.Close();
            }
            return cenik;
        }
        /// <summary>
        /// Reads the default id pairs from ViriDefault. The request carries nothing but the token,
        /// and any failure returns an empty list.
        /// </summary>
        public static List<PRTWPF_ViriDef> WebApiVrniViriDef()
        {
            List<PRTWPF_ViriDef> ss = new List<PRTWPF_ViriDef>();
            var _Conn = mFunctions.SQLConnection();
            try
            {
                string sPrevod = ((Application.Current as App).pCulture).ToString();
                var parentWeb = _Conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (parentWeb == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                string s = WebApiGetTokenString(parentWeb._id);
                if (string.IsNullOrEmpty(s))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }
                var client = new RestClient(string.Format("{0}{1}", parentWeb.HttpAddress, "/api/Viri/ViriDefault"));
                var request = new RestRequest("", Method.GET);
                request.Timeout = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddParameter("Authorization", string.Format("Bearer " + s), ParameterType.HttpHeader);
                IRestResponse<List<PRTWPF_ViriDef>> response = client.Execute<List<PRTWPF_ViriDef>>(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), parentWeb.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        foreach (PRTWPF_ViriDef o in response.Data)
                        {
                            ss.Add(o);
                        }
                    }
                }
                else
                { //Error
                    string err = string.Empty;
                    dynamic responseContent = JsonConvert.DeserializeObject<dynamic>(response.Content);
                    foreach (var value in responseContent["ModelState"][""]) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", value.Value); }
                    if (!string.IsNullOrEmpty(response.ErrorMessage)) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", response.ErrorMessage); }
                    throw new Exception(err);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - WebApiVrniViriDef");
            }
            finally
            {
                _Conn.Close();
            }
            return ss;
        }
        /// <summary>
        /// Price history of one price row from ListOfPricesHistory. It uses the same error handling
        /// as the other reads, so a failed call and a row with no history both come back as an
        /// empty collection.
        /// </summary>
        public static ObservableCollection<PRTWPF_PoslPar_Zgodovina> WebApiVrniCenikZgodovina(int PoslPar_CenikId)
        {
            ObservableCollection<PRTWPF_PoslPar_Zgodovina> cenik = new ObservableCollection<PRTWPF_PoslPar_Zgodovina>();
            string s;
            var _Conn = mFunctions.SQLConnection();
            try
            {
                string sPrevod = ((Application.Current as App).pCulture).ToString();
                var parentWeb = _Conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (parentWeb == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                s = WebApiGetTokenString(parentWeb._id);
                if (string.IsNullOrEmpty(s))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }
                var client = new RestClient(string.Format("{0}{1}", parentWeb.HttpAddress, "/api/Viri/ListOfPricesHistory"));
                var request = new RestRequest("", Method.GET);
                request.Timeout = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddParameter("PoslPar_CenikId", PoslPar_CenikId);
                request.AddParameter("Authorization", string.Format("Bearer " + s), ParameterType.HttpHeader);
                IRestResponse<List<PRTWPF_PoslPar_Zgodovina>> response = client.Execute<List<PRTWPF_PoslPar_Zgodovina>>(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), parentWeb.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        foreach (PRTWPF_PoslPar_Zgodovina o in response.Data)
                        {
                            cenik.Add(o);
                        }
                    }
                }
                else
                { //Error
                    string err = string.Empty;
                    dynamic responseContent = JsonConvert.DeserializeObject<dynamic>(response.Content);
                    foreach (var value in responseContent["ModelState"][""]) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", value.Value); }
                    if (!string.IsNullOrEmpty(response.ErrorMessage)) { err = string.Format("{0}{1}{2}", err, err.Length > 0 ? System.Environment.NewLine : "", response.ErrorMessage); }
                    throw new Exception(err);
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - WebApiVrniCenikZgodovina");
            }
            finally
            {
                _Conn.Close();
            }
            return cenik;
        }
        /// <summary>
        /// Posts the whole row list to PricesMerge as one JSON body, with ShraniSlike and UvozExcel
        /// in the query string. For a failed status it throws RestSharp's ErrorMessage directly,
        /// without reading ModelState. The outcome is returned in a PovezavaOK instead of being
        /// thrown to the caller.
        /// </summary>
        public static WebApiConnect.PovezavaOK WebApiCenikInsertUpdate(List<PRTWPF_PoslPar_Cenik> Cenik, bool ShraniSlike, bool UvozExcel)
        {
            string token;
            WebApiConnect.PovezavaOK o = new PovezavaOK();
            int PRTWPF_WebId;
            string sPrevod = ((Application.Current as App).pCulture).ToString();

            var _Conn = mFunctions.SQLConnection();
            try
            {
                PRTWPF_Web parentWeb = _Conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (parentWeb == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                PRTWPF_WebId = parentWeb._id;
                token = WebApiConnect.WebApiGetTokenString(PRTWPF_WebId);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                // Newtonsoft serializes every public property, including both byte arrays (as
                // base64 strings), both byte lists (as number arrays), RowGuid, IsDirtyRow and
                // SliUrejanje.
                var model = JsonConvert.SerializeObject(Cenik);
                // Here the client gets the bare address and the request gets a path without a
                // leading slash, while the read methods build the full URL in the client.
                var client = new RestClient(parentWeb.HttpAddress);
                var Endpoint = "api/Viri/PricesMerge";
                var request = new RestRequest(Endpoint, Method.POST);
                request.Timeout = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                request.Parameters.Clear();
                // For a RequestBody parameter, RestSharp takes the parameter name as the content
                // type, so the body goes out as application/json.
                request.AddParameter("application/json", model, ParameterType.RequestBody);
                request.AddParameter("ShraniSlike", ShraniSlike, ParameterType.QueryString);
                request.AddParameter("UvozExcel", UvozExcel, ParameterType.QueryString);
                request.AddParameter("Authorization", string.Format("Bearer " + token), ParameterType.HttpHeader);
                IRestResponse<PelvonorNarociloResult> response = client.Execute<PelvonorNarociloResult>(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), parentWeb.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    // An empty or missing id string from the server becomes null in NewId.
                    o.NewId = string.IsNullOrEmpty(response.Data.PRTWPF_PoslPar_Cenik) ? null : response.Data.PRTWPF_PoslPar_Cenik;
                    o.Preneseno = true;
                }
                else
                {
                    // Only RestSharp's ErrorMessage is thrown here. When it has no message,
                    // Exception.Message falls back to the framework's default text, and that text
                    // ends up in ErrorMsg.
                    throw new Exception(response.ErrorMessage);
                }
                o.Preneseno = true;
                o.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                // Each failure, including a missing master row or token, is logged and becomes
                // Preneseno = false with the exception text. The method returns normally on every
                // path.
                nlog.Error(ex, "WebAPI - WebApiCenikInsertUpdate");
                o.Preneseno = false;
                o.ErrorMsg = ex.Message;
            }
            finally
            {
                _Conn.Close();
            }
            return o;
        }
        /// <summary>
        /// Posts a PRTWPF_PoslParCene_Delete to PricesDelete and reports the outcome in PovezavaOK.
        /// The response body is never deserialized, so only the status decides success.
        /// </summary>
        public static WebApiConnect.PovezavaOK WebApiCenikDelete(PRTWPF_PoslParCene_Delete Cenik)
        {
            string token;
            WebApiConnect.PovezavaOK o = new PovezavaOK();
            int PRTWPF_WebId;
            string sPrevod = ((Application.Current as App).pCulture).ToString();

            var _Conn = mFunctions.SQLConnection();
            try
            {
                PRTWPF_Web parentWeb = _Conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (parentWeb == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                PRTWPF_WebId = parentWeb._id;
                token = WebApiConnect.WebApiGetTokenString(PRTWPF_WebId);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                var model = JsonConvert.SerializeObject(Cenik);
                var client = new RestClient(parentWeb.HttpAddress);
                var Endpoint = "api/Viri/PricesDelete";
                var request = new RestRequest(Endpoint, Method.POST);
                request.Timeout = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                request.Parameters.Clear();
                request.AddParameter("application/json", model, ParameterType.RequestBody);
                request.AddParameter("Authorization", string.Format("Bearer " + token), ParameterType.HttpHeader);
                // The non-generic Execute returns the raw response without deserializing it.
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), parentWeb.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    o.Preneseno = true;
                }
                else
                {
                    throw new Exception(response.ErrorMessage);
                }
                o.Preneseno = true;
                o.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - WebApiCenikDelete");
                o.Preneseno = false;
                o.ErrorMsg = ex.Message;
            }
            finally
            {
                _Conn.Close();
            }
            return o;
        }
        /// <summary>
        /// Posts new order numbers, as id/Zap pairs, to PricesRecount. Request building and result
        /// handling are the same as in WebApiCenikDelete.
        /// </summary>
        public static WebApiConnect.PovezavaOK WebApiCenikPrestevilci(WebApiConnectViri.PRTWPF_PoslParCene_Recount Cenik)
        {
            string token;
            WebApiConnect.PovezavaOK o = new PovezavaOK();
            int PRTWPF_WebId;
            string sPrevod = ((Application.Current as App).pCulture).ToString();

            var _Conn = mFunctions.SQLConnection();
            try
            {
                PRTWPF_Web parentWeb = _Conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (parentWeb == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                PRTWPF_WebId = parentWeb._id;
                token = WebApiConnect.WebApiGetTokenString(PRTWPF_WebId);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                var model = JsonConvert.SerializeObject(Cenik);
                var client = new RestClient(parentWeb.HttpAddress);
                var Endpoint = "api/Viri/PricesRecount";
                var request = new RestRequest(Endpoint, Method.POST);
                request.Timeout = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                request.Parameters.Clear();
                request.AddParameter("application/json", model, ParameterType.RequestBody);
                request.AddParameter("Authorization", string.Format("Bearer " + token), ParameterType.HttpHeader);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), parentWeb.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    o.Preneseno = true;
                }
                else
                {
                    throw new Exception(response.ErrorMessage);
                }
                o.Preneseno = true;
                o.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - WebApiCenikPrestevilci");
                o.Preneseno = false;
                o.ErrorMsg = ex.Message;
            }
            finally
            {
                _Conn.Close();
            }
            return o;
        }
        /// <summary>
        /// Posts a list of id objects to the PricesDelete path together with a partner id and a
        /// phase value. It reports the outcome in PovezavaOK the same way as the other write
        /// methods.
        /// </summary>
        public static WebApiConnect.PovezavaOK WebApiCenikObjavi(List<PRTWPF_PoslPar_Delete> Cenik, int PRTWPF_PoslParId, int IDS_Faza)
        {
            string token;
            WebApiConnect.PovezavaOK o = new PovezavaOK();
            int PRTWPF_WebId;
            string sPrevod = ((Application.Current as App).pCulture).ToString();

            var _Conn = mFunctions.SQLConnection();
            try
            {
                PRTWPF_Web parentWeb = _Conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (parentWeb == null)
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiMasterApiNeObstaja.ToString());
                }
                PRTWPF_WebId = parentWeb._id;
                token = WebApiConnect.WebApiGetTokenString(PRTWPF_WebId);
                if (string.IsNullOrEmpty(token))
                {
                    throw new Exception(EltaNix.Properties.Resources.WebApiTokenNiKreiran);
                }

                var model = JsonConvert.SerializeObject(Cenik);
                var client = new RestClient(parentWeb.HttpAddress);
                var Endpoint = "api/Viri/PricesDelete";
                var request = new RestRequest(Endpoint, Method.POST);
                request.Timeout = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["WebApiTimeout"].ToString());
                request.AddHeader("Content-Type", "application/json");
                request.Parameters.Clear();
                request.AddParameter("application/json", model, ParameterType.RequestBody);
                // These two values are added as plain parameters next to the JSON body, not inside
                // it.
                request.AddParameter("PRTWPF_PoslParId", PRTWPF_PoslParId);
                request.AddParameter("IDS_Faza", IDS_Faza);
                request.AddParameter("Authorization", string.Format("Bearer " + token), ParameterType.HttpHeader);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == 0)
                {
                    throw new Exception(string.IsNullOrEmpty(response.ErrorMessage) ? "Timeout" : response.ErrorMessage);
                }
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception(string.Format(EltaNix.Properties.Resources.WebApiNotFound.ToString(), parentWeb.HttpAddress));
                }
                if (response.IsSuccessful)
                {
                    o.Preneseno = true;
                }
                else
                {
                    throw new Exception(response.ErrorMessage);
                }
                o.Preneseno = true;
                o.ErrorMsg = null;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "WebAPI - WebApiCenikObjavi");
                o.Preneseno = false;
                o.ErrorMsg = ex.Message;
            }
            finally
            {
                _Conn.Close();
            }
            return o;
        }

        /// <summary>
        /// Fills the template workbook with the partner header and the price rows, saves it as
        /// Datoteka and offers to open it. Exceptions from loading, saving or opening are not
        /// caught here and reach the caller. If saving fails, the splash screen is never hidden.
        /// </summary>
        public static void IzvozCenikaXLS(ObservableCollection<PRTWPF_PoslPar_Cenik> Cenik, PRTWPF_PoslPar Partner, string Datoteka, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService)
        {
            // The path starts from Environment.CurrentDirectory, so the template is found only
            // when the process's working directory contains ExportImport\template_Cenik.xlsm.
            var ef = GemBox.Spreadsheet.ExcelFile.Load(string.Format("{0}\\ExportImport\\template_Cenik.xlsm", Environment.CurrentDirectory));
            // Looked up by the name "template", the same sheet that UvozCenika searches for when
            // importing.
            var ws = ef.Worksheets["template"];
            //Glava
            ws.Cells[3, 3].Value = Partner.Naziv;
            // Together with the line above, the partner header goes to zero-based cells [3,3],
            // [4,3] and [5,3], which are D4, D5 and D6 in Excel terms.
            ws.Cells[4, 3].Value = Partner.Kraj;
            ws.Cells[5, 3].Value = Partner.Naslov;
            //Prenos vrstic
            int iVr = 9;
            // Data rows start at zero-based row 9 (Excel row 10), and iVr advances only for rows
            // that are written, so skipped rows leave no gaps. UvozCenika uses StartRow 8 with
            // headers on, so it reads data from the same row 9.
            foreach (var o in Cenik)
            {
                // Nullable Equals returns false for a null IDS_Faza, so rows without a phase are
                // exported; only rows whose value is exactly 14130 are left out.
                if (!o.IDS_Faza.Equals(14130))
                { //Preskakujem osnutke
                    // Column indexes 0 to 20 (A to U) form the contract with UvozCenika, which
                    // reads r[0] to r[20] back into the same properties. The id in the last column
                    // carries each row's server id through an edit round trip.
                    ws.Cells[iVr, 0].Value = o.Skupina;
                    ws.Cells[iVr, 1].Value = o.Zap;
                    ws.Cells[iVr, 2].Value = o.Ozn;
                    ws.Cells[iVr, 3].Value = o.EAN;
                    ws.Cells[iVr, 4].Value = o.Naziv;
                    ws.Cells[iVr, 5].Value = o.IDS_MerEnot_SourceID;
                    ws.Cells[iVr, 6].Value = o.IDS_Val_SourceID;
                    ws.Cells[iVr, 7].Value = o.ProcDDV;
                    ws.Cells[iVr, 8].Value = o.Proizvajalec;
                    ws.Cells[iVr, 9].Value = o.DatCenaOd;
                    ws.Cells[iVr, 10].Value = o.Dobava;
                    ws.Cells[iVr, 11].Value = o.Cena;
                    ws.Cells[iVr, 12].Value = o.ProcenPopusta;
                    ws.Cells[iVr, 13].Value = o.Dobava2;
                    ws.Cells[iVr, 14].Value = o.Cena2;
                    ws.Cells[iVr, 15].Value = o.ProcenPopusta2;
                    ws.Cells[iVr, 16].Value = o.Dobava3;
                    ws.Cells[iVr, 17].Value = o.Cena3;
                    ws.Cells[iVr, 18].Value = o.ProcenPopusta3;
                    ws.Cells[iVr, 19].Value = o.Opomba;
                    ws.Cells[iVr, 20].Value = o.id;
                    iVr++;
                }
            }
            // Calculate re-evaluates the template's formulas with the new cell values, so the
            // saved file holds computed results.
            ef.Calculate();
            //export
            ef.Save(Datoteka);
            // The splash screen is hidden only if it is active, and before the prompt appears.
            if (SplashScreenService.IsSplashScreenActive) { SplashScreenService.HideSplashScreen(); }
            // Only OK opens the file. Process.Start with a file path opens it in the application
            // registered for its extension.
            if (MessageBoxService.ShowMessage(Properties.Resources.exportXLSMsgBoxKoncanIzvoz, Properties.Resources.exportXLSMsgBoxTitle, MessageButton.OKCancel) == MessageResult.OK)
            {
                if (System.IO.File.Exists(Datoteka)) { Process.Start(Datoteka); }
            }
        }
        /// <summary>
        /// Reads price rows back from a workbook in the layout IzvozCenikaXLS writes and returns
        /// them as new PRTWPF_PoslPar_Cenik objects; nothing is sent to the server here. Conversion
        /// errors are not caught, so one bad cell aborts the whole import with an exception to the
        /// caller.
        /// </summary>
        public static ObservableCollection<PRTWPF_PoslPar_Cenik> UvozCenika(string Datoteka, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService)
        {
            ObservableCollection<PRTWPF_PoslPar_Cenik> ocCenik = new ObservableCollection<PRTWPF_PoslPar_Cenik>();
            var ef = ExcelFile.Load(Datoteka);
            //Poisci potrebne zavihke
            ExcelWorksheet worksheetTemplate = null;
            // Takes the first sheet whose trimmed, upper-cased name equals TEMPLATE, so " template
            // " and "Template" both match.
            foreach (var worksheet in ef.Worksheets)
            {
                if (worksheet.Name.Trim().ToUpper() == "TEMPLATE")
                {
                    worksheetTemplate = worksheet;
                    break;
                }
            }
            //Obvezen worksheet
            if (worksheetTemplate == null) { throw new Exception(Properties.Resources.PopisUvozXLSWorkSheetNeObstaja.ToString()); }
            // StartRow 8 with ColumnHeaders true makes zero-based row 8 the header row and reads
            // data from row 9, matching the export. NumberOfColumns 21 covers columns A to U.
            // Values resolve with a preference for strings in the current culture, and the loop
            // below re-parses each cell from its ToString text.
            DataTable dt = worksheetTemplate.CreateDataTable(new CreateDataTableOptions
            {
                ColumnHeaders = true,
                StartRow = 8,
                NumberOfColumns = 21,
                NumberOfRows = ((worksheetTemplate.Rows.Count) + 0),
                Resolution = ColumnTypeResolution.AutoPreferStringCurrentCulture
            });
            foreach(DataRow r in dt.Rows)
            {
                // A row counts only when column 2 (Ozn) has text, so rows that hold other data but
                // no Ozn are dropped without notice. Blank cells arrive as DBNull, whose ToString
                // is empty, so they pass the IsNullOrEmpty checks.
                if (!string.IsNullOrEmpty(r[2].ToString()))
                {
                    // The new row keeps SliUrejanje false and IsDirtyRow null. Its picture
                    // properties stay null, because the sheet has no picture columns.
                    PRTWPF_PoslPar_Cenik o = new PRTWPF_PoslPar_Cenik();
                    // Empty text cells become "" rather than null, so an imported row never has
                    // null text fields, while empty numeric and date cells become null.
                    o.Skupina = string.IsNullOrEmpty(r[0].ToString()) ? "" : r[0].ToString();
                    // Numbers go through Convert in the current culture. Under a comma-decimal
                    // culture "12,5" reads as 12.5, but under en-US Convert.ToDecimal reads it as
                    // 125. A Zap cell of "3.0" makes Convert.ToInt32 throw a FormatException.
                    o.Zap = string.IsNullOrEmpty(r[1].ToString()) ? (int?)null : Convert.ToInt32(r[1].ToString());
                    o.Ozn = string.IsNullOrEmpty(r[2].ToString()) ? "" : r[2].ToString();
                    o.EAN = string.IsNullOrEmpty(r[3].ToString()) ? "" : r[3].ToString();
                    o.Naziv = string.IsNullOrEmpty(r[4].ToString()) ? "" : r[4].ToString();
                    o.IDS_MerEnot_SourceID = string.IsNullOrEmpty(r[5].ToString()) ? "" : r[5].ToString();
                    o.IDS_Val_SourceID = string.IsNullOrEmpty(r[6].ToString()) ? "" : r[6].ToString();
                    o.ProcDDV = string.IsNullOrEmpty(r[7].ToString()) ? (decimal?)null : Convert.ToDecimal(r[7].ToString());
                    o.Proizvajalec = string.IsNullOrEmpty(r[8].ToString()) ? "" : r[8].ToString();
                    o.DatCenaOd = string.IsNullOrEmpty(r[9].ToString()) ? (DateTime?)null : Convert.ToDateTime(r[9].ToString());
                    o.Dobava = string.IsNullOrEmpty(r[10].ToString()) ? "" : r[10].ToString();
                    o.Cena = string.IsNullOrEmpty(r[11].ToString()) ? (decimal?)null : Convert.ToDecimal(r[11].ToString());
                    o.ProcenPopusta = string.IsNullOrEmpty(r[12].ToString()) ? (decimal?)null : Convert.ToDecimal(r[12].ToString());
                    o.Dobava2 = string.IsNullOrEmpty(r[13].ToString()) ? "" : r[13].ToString();
                    o.Cena2 = string.IsNullOrEmpty(r[14].ToString()) ? (decimal?)null : Convert.ToDecimal(r[14].ToString());
                    o.ProcenPopusta2 = string.IsNullOrEmpty(r[15].ToString()) ? (decimal?)null : Convert.ToDecimal(r[15].ToString());
                    o.Dobava3 = string.IsNullOrEmpty(r[16].ToString()) ? "" : r[16].ToString();
                    o.Cena3 = string.IsNullOrEmpty(r[17].ToString()) ? (decimal?)null : Convert.ToDecimal(r[17].ToString());
                    o.ProcenPopusta3 = string.IsNullOrEmpty(r[18].ToString()) ? (decimal?)null : Convert.ToDecimal(r[18].ToString());
                    o.Opomba = string.IsNullOrEmpty(r[19].ToString()) ? "" : r[19].ToString();
                    // The id from column U is passed through unchanged as the row's id, and an
                    // empty cell leaves it null.
                    o.id = string.IsNullOrEmpty(r[20].ToString()) ? (int?)null : Convert.ToInt32(r[20].ToString());
                    ocCenik.Add(o);
                }
            }

            // An empty collection comes back when no row in the sheet has an Ozn value.
            return ocCenik;
        }
    }
}
