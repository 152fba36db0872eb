using UnityEngine;
using LitJson;

public class JsonFileData
{
	/// <summary> Json 파일로 데이터 읽고 객체 생성, data타입은 직렬화 되어있어야함 </summary>
	public static bool LoadData<T>(string path, out T data)
	{
		try
		{
			TextAsset text = Resources.Load<TextAsset>(path);
			// A missing resource makes text null and throws NullReferenceException, and text that
			// is not JSON for T throws from the parser; both lead to the default-instance fallback.
			data = JsonMapper.ToObject<T>(text.text);
			Resources.UnloadAsset(text);

			return true;
		}
		catch (System.Exception)
		{
			string msg = string.Format("{0} 파일이 존재하지 않거나 JSON파일이 아닙니다. 기본 복구 데이터로 대체됩니다.", path);
			Debug.LogError(msg);
		}

		// The fallback needs T to have a public parameterless constructor, or CreateInstance
		// throws.
		data = (T)System.Activator.CreateInstance(typeof(T));
		return false;
	}
}
