/*
 * Declares pFunctions, an empty class with no members.
 */
namespace EltaNix
{
    public class pFunctions
    {
    }
}
