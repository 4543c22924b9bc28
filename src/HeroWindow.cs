/*
 * Rebuilds the hero list, one HeroWindowsItem row per entry in GameManager.data.heros, on each
 * Refresh, and plays or rewinds a DOTween animation as the toggle turns on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeroWindow : MonoBehaviour
{
    public GameObject prefab;
    public GameObject container;
    public Toggle tgl;
    public DOTweenAnimation anim;
    private List<GameObject> pool = new List<GameObject>();
    private void Awake()
    {
        tgl.onValueChanged.RemoveAllListeners();
        tgl.onValueChanged.AddListener((b) =>
        {
            if (b == true) anim.DORestart();
             else anim.DORewind();
        });
    }
    public void Refresh()
    {
        // Old rows are destroyed first; GetSoilderPanel calls Refresh after recruiting, so the
        // troop counts shown update.
        if(pool.Count!=0)
        {
            foreach(var item in pool)
            {
                Destroy(item);
            }
            //清空
            pool = new List<GameObject>();
        }




        foreach(var item in GameManager.data.heros)
        {
            var go = Instantiate(prefab, container.transform);
            go.SetActive(true);
            go.GetComponent<HeroWindowsItem>().Init(item);
            pool.Add(go);
        }
    }
}
