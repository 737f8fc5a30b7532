/*
 * Names four navigation targets, valued zero to three in declaration order.
 */
namespace EltaNix
{
    public enum NavigationKey
    {
        Projekti,
        Dokumenti,
        Ostalo,
        MainWindow
    }
}
