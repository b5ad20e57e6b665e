/*
 * Wrapper whose single data property holds an OlxUserData object.
 */
namespace Obsalin
{
    public class OlxUser
    {
        public OlxUserData data { get; set; }
    }
}
