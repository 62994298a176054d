// Stand-in for MiniJSON: the game only imports its namespace.
namespace MiniJSON
{
    public static class Json { }
}
