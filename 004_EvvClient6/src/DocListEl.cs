/*
 * One entry of the document input file: number, type, optional version.
 */
namespace EvvClient6
{
    class DocListEl
    {
        public string DocNumber { get; set; }

        public string DocType { get; set; }

        public string DocVersion { get; set; }

        public DocListEl() { }
    }
}
