/*
 * Static properties hold a single Id, Name and Price shared by the whole process.
 */
namespace EltaNix
{
	public static class TestIzpis
	{
		public static int Id { get; set; }
		public static string Name { get; set; }
		public static decimal Price { get; set; }
	}
}
