// Stand-in for WWWForm: nothing sends a form here, so the fields it is given are not kept.
namespace UnityEngine
{
    public sealed class WWWForm
    {
        public void AddField(string fieldName, string value)
        {
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null)
        {
        }
    }
}
