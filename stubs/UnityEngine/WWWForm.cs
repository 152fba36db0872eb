// Stand-in for WWWForm: collects fields and files; data is the body the engine would send
// (multipart/form-data when a file is added, else URL-encoded). Nothing is sent from here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        const string Boundary = "----WWWFormBoundary";
        readonly List<string> names = new List<string>();
        readonly List<byte[]> contents = new List<byte[]>();
        readonly List<string> fileNames = new List<string>();
        readonly List<string> types = new List<string>();

        public void AddField(string fieldName, string value)
        {
            Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\"");
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            Add(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
        }

        void Add(string name, byte[] content, string fileName, string type)
        {
            names.Add(name);
            contents.Add(content);
            fileNames.Add(fileName);
            types.Add(type);
        }

        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                bool multipart = fileNames.Exists(f => f != null);
                for (int i = 0; i < names.Count; i++)
                {
                    string head;
                    if (!multipart)
                        head = (i > 0 ? "&" : "") + Uri.EscapeDataString(names[i]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(contents[i]));
                    else
                        head = "--" + Boundary + "\r\nContent-Type: " + types[i] + "\r\nContent-Disposition: form-data; name=\"" + names[i] + "\""
                            + (fileNames[i] != null ? "; filename=\"" + fileNames[i] + "\"" : "") + "\r\n\r\n";
                    byte[] b = Encoding.UTF8.GetBytes(head);
                    body.Write(b, 0, b.Length);
                    if (multipart)
                    {
                        body.Write(contents[i], 0, contents[i].Length);
                        body.Write(Encoding.ASCII.GetBytes("\r\n"), 0, 2);
                    }
                }
                if (multipart)
                {
                    byte[] end = Encoding.ASCII.GetBytes("--" + Boundary + "--\r\n");
                    body.Write(end, 0, end.Length);
                }
                return body.ToArray();
            }
        }
    }
}
