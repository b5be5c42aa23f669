/*
 * Two item skills that pull gold pickups toward the main player for the item's duration.
 * StartSkill adds a GatherGoldBuff with value 1 or 3, starts a polling coroutine on the
 * controller, marks the skill unavailable and ends the skill animation at once. Each poll calls
 * AutoCollecting on every object FindTag returns for "Gold" that has a Gold component. When the
 * duration runs out, or when no main player is found, the coroutine calls EndSkill, which makes
 * the skill available again. The two classes differ only in the buff value and the poll interval
 * (0.3 s versus 1.5 s).
 */
using UnityEngine;
using System.Collections;

public class GatherGold1ItemSkill : ItemSkillBase
{
	public GatherGold1ItemSkill(ItemData itemData, SpecialSkillsController controller)
		: base(itemData, controller)
    {
    }

    protected override void InitialParameters()
    {
    }

    public override void StartSkill()
    {
        base.StartSkill();

        GatherGoldBuff buff = new GatherGoldBuff(controller.GetComponent<CharacterStatus>());
        buff.buffValue = 1;
        buff.duration = itemData.Duration;
        Debug.Log("buff.duration:" + buff.duration);

        controller.GetComponent<PlayerBuffManager>().AddBuff(buff);

        // The coroutine runs on the controller component, so it lives only as long as that
        // component's GameObject stays active.
        controller.StartCoroutine(WaitForBuffEnd());
        avaliable = false;
        controller.OnEndSkillAnimation();
    }

    public override void EndSkill()
    {
        avaliable = true;
    }

    IEnumerator WaitForBuffEnd()
	{
        // The duration is read once at the start. For example, a 10 s item polling every 0.3 s
        // runs about 34 polls before EndSkill.
        float startTime = Time.time;
        float duration = itemData.Duration;
        while (Time.time - startTime < duration)
        {
			// An exception in one poll is logged and swallowed, so the loop carries on until the
			// duration ends.
			try
			{
                GameObject[] golds = FindTag.instance.finds("Gold");
                GameObject player = CommonFunction.getMainPlayer();
                if (player == null)
                {
                    // break leaves the loop early but still reaches EndSkill, so availability is
                    // restored when there is no main player.
                    break;
                }
                Transform playerTrans = player.transform;
                foreach (GameObject g in golds)
                {
                    Gold goldScript = g.GetComponent<Gold>();
                    if (goldScript == null)
                    {
                        continue;
                    }
                    goldScript.AutoCollecting(playerTrans);
                }
            }
        	catch
			{
                Debug.Log("gather gold error");
			}
           // The gold list is fetched again on every poll, so gold dropped during the buff is
           // pulled too.
           yield return new WaitForSeconds(.3f);
        }
        EndSkill();
    }
}

public class GatherGold2ItemSkill : ItemSkillBase
{
    public GatherGold2ItemSkill(ItemData itemData, SpecialSkillsController controller)
        : base(itemData, controller)
    {
    }

    protected override void InitialParameters()
    {
    }

    public override void StartSkill()
    {
        base.StartSkill();

        GatherGoldBuff buff = new GatherGoldBuff(controller.GetComponent<CharacterStatus>());
        buff.buffValue = 3;
        buff.duration = itemData.Duration;
        Debug.Log("buff.duration:" + buff.duration);

        controller.GetComponent<PlayerBuffManager>().AddBuff(buff);

        controller.StartCoroutine(WaitForBuffEnd());
        avaliable = false;
        controller.OnEndSkillAnimation();
    }

    public override void EndSkill()
    {
        avaliable = true;
    }

    IEnumerator WaitForBuffEnd()
    {
        // Same timing as the first skill; with the 1.5 s interval, a 10 s item polls 7 times.
        float startTime = Time.time;
        float duration = itemData.Duration;
        while (Time.time - startTime < duration)
        {
            try
            {
                GameObject[] golds = FindTag.instance.finds("Gold");
                GameObject player = CommonFunction.getMainPlayer();
                if (player == null)
                {
                    break;
                }
                Transform playerTrans = player.transform;
                foreach (GameObject g in golds)
                {
                    Gold goldScript = g.GetComponent<Gold>();
                    if (goldScript == null)
                    {
                        continue;
                    }
                    goldScript.AutoCollecting(playerTrans);
                }
            }
            catch
            {
                Debug.Log("gather gold error");
            }
            // The longer wait means gold spawned between polls sits for up to 1.5 s before being
            // pulled.
            yield return new WaitForSeconds(1.5f);
        }
        EndSkill();
    }
}
