// Part of the web API stand-in (see Program.cs): the data services (price lists, documentation library,
// item catalogue, demo projects, item wizard).
namespace WebApi
{
    public static partial class Program
    {
        static void RegisterData()
        {
        }
    }
}
