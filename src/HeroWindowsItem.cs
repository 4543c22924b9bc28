/*
 * Fills one hero row with its icon and troop count, and opens HeroDetailPanel for that hero on
 * click.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroWindowsItem : MonoBehaviour
{
    public GameObject redDotGo;
    public Button btn;
    public RawImage img;
    public Text num;

    public void Init(HeroData h) {
        // Every Init hides the red dot, whatever it showed before.
        CloseDot();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            UIManager.ShowPanel(PanelType.HeroDetailPanel, h);
        });
        img.texture = Resources.Load<Texture>(Const.heroIconFloderPath + h.id);
        num.text = h.hp.ToString()+"人";
    }
    private void CloseDot()
    {
        redDotGo.SetActive(false);
    }
    private void OpenDot()
    {
        redDotGo.SetActive(true);
    }
}
