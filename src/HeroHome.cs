using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the hero select screen: keeps one HeroMan per hero (1 to 4). HeroId is the hero being
/// shown. A hero whose model has been destroyed is built again when asked for.
/// </summary>
public class HeroHome : MonoBehaviour
{
    private int heroId = 1;
    private Dictionary<int, HeroMan> heroes = new Dictionary<int, HeroMan>();

    public int HeroId
    {
        get { return heroId; }
        set { heroId = value; }
    }

    public HeroMan AllHero
    {
        get { return getAllHero(heroId); }
    }

    public HeroMan getAllHero(int id)
    {
        HeroMan hero;
        if (!heroes.TryGetValue(id, out hero) || hero.HeroModel == null)
        {
            hero = new HeroMan(id);
            heroes[id] = hero;
        }
        return hero;
    }
}
