using UnityEngine;

/// <summary>
/// UIScrollRect와 상호작용하는 스크롤 리스트 클래스.
/// <br/> 스크롤 리스트 Object와 같은 Object에 붙어있어야 합니다.
/// </summary>
public class MixtureMenu : DynamicCanvasCtrl<MixData.Mixture>
{
    public void Init()
    {
        // A fresh MixData list is built on each Init.
        Init(new MixData().GetList());
    }
}
