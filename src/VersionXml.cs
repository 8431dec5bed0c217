/*
 * Plain holder for an update entry's name, version, description and url fields.
 */
namespace update
{
    public class VersionXml
    {
        public string name;
        public string version;
        public string description;
        public string url;
    }
}
