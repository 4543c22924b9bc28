/*
 * Fills one relationship row: it shows the value, tints its mask by band, loads the icon and opens
 * the friendDetail panel on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendWindowItem : MonoBehaviour
{
    public Button btn;
    public RawImage img;
    public Image numMask;
    public Text num;
    public Color c1;
    public Color c2;
    public Color c3;
    public Color c4;
    public Color c5;

    public void Init(EnemyData h)
    {
        num.text = h.relationshipValue.ToString();
        // Values up to 20 use c1, 21 to 40 use c2, 41 to 60 use c3, 61 to 90 use c4, and anything
        // above 90 uses c5; for example, 60 gets c3 and 91 gets c5.
        if (h.relationshipValue <= 20) numMask.color = c1;
        else if (h.relationshipValue > 20 && h.relationshipValue <= 40) numMask.color = c2;
        else if (h.relationshipValue > 40 && h.relationshipValue <= 60) numMask.color = c3;
        else if (h.relationshipValue > 60 && h.relationshipValue <= 90) numMask.color = c4;
        else numMask.color = c5;

        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            UIManager.ShowPanel(PanelType.friendDetail, h);
        });
        img.texture = Resources.Load<Texture>(Const.friendIconFloderPath + h.id);
    }
}
