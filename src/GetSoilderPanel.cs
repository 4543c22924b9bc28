/*
 * Lets the player add troops to a hero, from its current hp up to maxHp, paying resources for each
 * troop. Refresh fills the panel from a HeroData and wires the slider so that add follows the
 * chosen value minus the hero's hp. The confirm button runs Btn, which checks population and stock
 * and deducts the costs through GameManager.SetReward. It then raises the hero's hp, refreshes the
 * hero detail and hero list views, and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetSoilderPanel : PanelBase
{
    private HeroData _data;
    private string id;
    public Slider slider;
    public Button sureBtn;
    public Text now;
    public Text total;
    public Text content;
    public RawImage img;
    /// <summary>
    /// Only the slider listener sets this, so it stays zero until the slider first moves.
    /// </summary>
    private int add;
    public override void Refresh(object data)
    {
        base.Refresh(data);
        var da = data as HeroData;
        _data = da;
        id = da.id;
        // Using the hero's hp as the minimum keeps add from going below zero.
        slider.minValue = da.hp;
        slider.maxValue = da.maxHp;
        now.text = da.hp.ToString();
        total.text = da.maxHp.ToString();
        img.texture = Resources.Load<Texture>(Const.heroIconFloderPath + _data.id);
        slider.onValueChanged.RemoveAllListeners();
        slider.onValueChanged.AddListener((num) =>
        {
            // Example: hp 300 with the slider at 450 gives add 150, which costs 150 meat, 150
            // fruit and 1500 food.
            add = (int)slider.value - da.hp;
            content.text = string.Format("本次征兵:{0}\n消耗{1}肉、{2}金币、{3}粮食", add, add, add,add*10);
            now.text = ((int)slider.value).ToString();
        });
        sureBtn.onClick.RemoveAllListeners();
        sureBtn.onClick.AddListener(Btn);
    }
    private void Btn()
    {
        if (GameManager.data.attribute.population < 1000)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, "当前居民小于1000人，无法征兵", id, PopType.hero, default, "好的吧", "不了"));
            return;
        }
        // Population must stay at least 1000 afterwards: with 1200 people, add 250 would leave
        // 950, so it is refused and the message offers 200.
        if(GameManager.data.attribute.population - add < 1000)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, string.Format("征兵后居民小于1000人，无法征兵，最多只能征【{0}】人",GameManager.data.attribute.population-1000), id, PopType.hero, default, "好的吧", "不了"));
            return;
        }
        if (GameManager.data.attribute.meat < add)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, string.Format("肉不够({0})", GameManager.data.attribute.meat ), id, PopType.hero, default, "好的吧", "不了"));
            return;
        }
        if (GameManager.data.attribute.food < add * 10)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, string.Format("粮食不够({0})", GameManager.data.attribute.food ), id, PopType.hero, default, "好的吧", "不了"));
            return;
        }
        if (GameManager.data.attribute.fruit < add)
        {
            UIManager.ShowPop(new PopData(true, _data.Name, string.Format("金币不够({0})", GameManager.data.attribute.fruit), id, PopType.hero, default, "好的吧", "不了"));
            return;
        }
        // Costs go in as negative rewards, and people also drops by add.
        GameManager.SetReward(new RewardData
        {
            meat = -add
            , fruit = -add
            , food = -add*10
            , people = -add
        });
        foreach(var item in GameManager.data.heros)
        {
            if(item.id == id)
            {
                item.hp+=add;
                HeroDetailPanel.Instance.Refresh(item);
            }
        }
        MainPage.Instance.heroWindow.Refresh();
        Destroy(this.gameObject);
    }
}
