using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cache of loaded resources that evicts the least recently used once more than maximumSize are
/// held.
/// </summary>
public class ResourceLibrary<T> where T : class {
	/// <summary>
	/// Resources 폴더가 아닌, 
	/// 요 아래부터 상대경로 입니다.
	/// </summary>
	private string path;
	/// <summary>
	/// 최대치 일 때 Add 하면 Remove 합니다.
	/// </summary>
	private int maximumSize;
	private List<T> listQueue;
	private Dictionary<string, T> library;

	/// <summary>
	/// 설정한 경로에 파일이 있는 경우 받아옵니다.
	/// </summary>
	/// <param name="maximumSize">유지하는 최대치 ( 기본값 3; )</param>
	public ResourceLibrary(int maximumSize = 3)
		: this(maximumSize, null)
	{
	}

	/// <param name="maximumSize">유지하는 최대치</param>
	/// <param name="path">찾을 곳의 상대경로를 기재해주시면 됩니다.</param>
	public ResourceLibrary(int maximumSize, string path) {
		this.maximumSize = maximumSize;
		listQueue = new List<T>();
		library = new Dictionary<string, T>();
		this.path = path;

		// A trailing slash is added so fileName is appended as a child path; a null path loads
		// from the Resources root.
		if (path != null && path[path.Length - 1] != '/')
			this.path += '/';
	}

	public void ChanageMaximumSize(int maximumSize) {
		this.maximumSize = maximumSize;
		SizeCheck();
	}

	/// <summary>
	/// 파일명을 기재해서 원하는 에셋을 받아옵니다.
	/// </summary>
	/// <param name="fileName">파일명 입니다. Resources 폴더 하위탐색이 가능합니다. 자세한 내용은 Resources 메뉴얼을 참조하시기 바랍니다.</param>
	public T GetItem (string fileName) {
		T result;
		if (library.ContainsKey(fileName)) {
			result = library[fileName];
			// A hit moves the item to the end of the queue, making it most recently used.
			listQueue.Remove(result);
			listQueue.Add(result);
			return result;
		}

		string realPath = string.Format("{0}{1}", path, fileName);
		// A failed load is still cached as null under that name.
		result = Resources.Load(realPath, typeof(T)) as T;
		listQueue.Add(result);
		library.Add(fileName, result);
		SizeCheck();
		return result;
	}

	private void SizeCheck() {
		// Evicts from the front, the least recently used, until within maximumSize.
		while (listQueue.Count > maximumSize) {
			T removeResult = listQueue[0];
			string[] keys = new string[library.Count];
			library.Keys.CopyTo(keys, 0);

			for (int count = 0; count < keys.Length; ++count) {
				// Removal is by reference match; if none is found nothing is removed and the loop
				// does not advance.
				if (removeResult == library[keys[count]]) {
					library.Remove(keys[count]);
					listQueue.RemoveAt(0);
					break;
				}
			}
		}
	}
}
