// Stand-in for WWWForm: it keeps the fields it is given. Nothing is sent from here.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly Dictionary<string, byte[]> fields = new Dictionary<string, byte[]>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = Encoding.UTF8.GetBytes(value ?? "");
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null)
        {
            fields[fieldName] = contents;
        }
    }
}
