/*
 * Declares an empty public class in the LibCommon namespace with no members.
 */
namespace LibCommon
{
    public class LibLanguage
    {
    }
}
