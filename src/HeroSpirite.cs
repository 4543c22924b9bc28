/*
 * Drives one battle hero as a timed state machine. DoAttack starts moveTo, and Update steps
 * through moveTo, attack, moveBack and idle, one step per stateTime of game time. The hero strikes
 * on entering attack and calls BattleManager.CheckOneRoundOver on reaching idle. Troops live in
 * the sibling HeroHealth, which Init fills from the DotData, and every change shows a number and
 * goes to BattleManager.AddHpUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//战斗中的英雄：走上前、出手、走回来，回到待机时通知BattleManager
public class HeroSpirite : MonoBehaviour {

	public DotData data;
	public bool isDead;
	public AnimState state = AnimState.idle;
	public GameObject damageGo;//伤害数字
	/// <summary>
	/// With 0.1 s frames at speed 5, deltaTime is 0.5, so each phase ends after a single frame.
	/// </summary>
	float stateTime = 0.5f;
	float timer;

	public void Init(DotData dot) {
		data = dot;
		GetComponent<HeroHealth>().currentHp = dot.data.hp;
	}

	bool IsMe() {
		return BattleManager.Instance.meInstance.Contains(this);
	}

	public void DoAttack() {
		if (isDead) {
			return;
		}
		ChangeState(AnimState.moveTo);
	}

	void ChangeState(AnimState s) {
		state = s;
		timer = 0;
		GetComponent<HeroAnim>().ChangeState(s);
	}

	private void Update() {
		if (isDead || state == AnimState.idle) {
			return;
		}
		timer += Time.deltaTime;
		if (timer < stateTime) {
			return;
		}
		switch (state) {
			case AnimState.moveTo:
				ChangeState(AnimState.attack);
				Hit();
				break;
			case AnimState.attack:
				ChangeState(AnimState.moveBack);
				break;
			case AnimState.moveBack:
				ChangeState(AnimState.idle);
				BattleManager.Instance.CheckOneRoundOver(IsMe());
				break;
		}
	}

	//出手：按智力的概率释放技能，否则普通攻击
	void Hit() {
		bool isMe = IsMe();
		HeroSpirite target = BattleManager.Instance.GetTarget(data.X, data.Y, isMe);
		if (target == null) {
			return;
		}
		HeroData h = data.data;
		List<SkillData> skills = new List<SkillData>();
		foreach (SkillData s in new SkillData[] { h.skill_1, h.skill_2, h.skill_3 }) {
			if (s.id != null && !s.isLock) {
				skills.Add(s);
			}
		}
		// Range(0, 100) gives 0 to 99, so smart 40 casts in 40 of 100 tries and smart 100 or more
		// casts every time.
		if (skills.Count > 0 && UnityEngine.Random.Range(0, 100) < h.smart) {
			SkillData s = skills[UnityEngine.Random.Range(0, skills.Count)];
			bool self = s.type == SkillType.meSingle || s.type == SkillType.meRound;
			s.thisX = self ? data.X : target.data.X;
			s.thisY = self ? data.Y : target.data.Y;
			GameMsgWindow.Instance.Add(h.Name + "释放技能【" + s.Name + "】", isMe, true);
			BattleManager.Instance.DoSkill(s, isMe, h);
			BattleManager.Instance.ShowSKillUI(s, h.id);
		} else {
			int num = target.Damage(h.attack);
			GameMsgWindow.Instance.Add(h.Name + "攻击" + target.data.data.Name + "，造成" + num + "伤害", isMe, false);
		}
	}

	//技能伤害
	public void ExecuteDeuff(SkillData d, HeroData h) {
		// Skill damage uses the caster's smart instead of attack, less the target's def: smart 50
		// against def 20 takes 30.
		Damage(h.smart);
	}

	//技能治疗
	public void ExecuteBuff(SkillData d, HeroData h) {
		if (isDead) {
			return;
		}
		GetComponent<HeroHealth>().currentHp += h.smart;
		ShowNum(-h.smart);
		BattleManager.Instance.AddHpUI(-h.smart, IsMe());
	}

	int Damage(int power) {
		if (isDead) {
			return 0;
		}
		HeroHealth health = GetComponent<HeroHealth>();
		// At least 1, at most what is left: attack 60 against def 10 takes 50, attack 15 against
		// def 20 still takes 1, and a hit of 50 on 5 troops takes 5.
		int num = Math.Min(Math.Max(1, power - data.data.def), health.currentHp);
		health.currentHp -= num;
		ShowNum(num);
		BattleManager.Instance.AddHpUI(num, IsMe());
		if (health.currentHp <= 0) {
			isDead = true;
			ChangeState(AnimState.dead);
		}
		return num;
	}

	void ShowNum(int num) {
		GameObject go = Instantiate(damageGo, transform.position, Quaternion.identity);
		go.SetActive(true);
		go.GetComponent<DamageUI>().Init(num);
	}
}
