/*
 * Reads or writes a whole T as XML through XmlSerializer; Save creates or overwrites the file at
 * path, and Load throws when the file is missing.
 */
using System.IO;
using System.Xml.Serialization;

namespace CS.Base.Doc
{
    public static class ObjectXMLSerializer<T>
    {
        public static T Load(string path)
        {
            using (FileStream fs = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
        }

        public static void Save(T obj, string path)
        {
            using (FileStream fs = File.Create(path))
                new XmlSerializer(typeof(T)).Serialize(fs, obj);
        }
    }
}
