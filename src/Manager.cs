using UnityEngine;
 

/// <summary>
/// Keeps the first constructed T as the shared instance; later copies destroy their GameObject in
/// Awake.
/// </summary>
public class Manager<T> : MonoBehaviour
    where T : MonoBehaviour
{
    /// <summary>
    /// 매니저 인스턴스
    /// </summary>
    private static T _instance;
    /// <summary>
    /// 매니저의 실체화에 접근하기 위한 프로퍼티
    /// static --> 정적으로 선언되어 어디서든지 실체에 접근이 가능합니다.
    /// </summary>
    public static T Instance
    {
        get
        {
            // Logs a warning but still returns null, so callers must handle a missing manager.
            if (_instance == null)
            {
                string msg = string.Format("[{0}] Instance 가 아직 로드되지 않았습니다.", typeof(T));
                Debug.LogWarning(msg);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Manager<T>의 인스턴스를 가급적 하나로 유지 시킵니다.
    /// </summary>
    public Manager()
    {
        if (_instance == null)
        {
            // Set in the constructor so Instance is filled even before any Awake runs.
            _instance = this as T;
        }
    }

    private void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
