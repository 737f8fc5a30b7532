namespace EltaNix
{
    public delegate void CanceledEventHandler(object sender, CanceledEventArgs e);
}
