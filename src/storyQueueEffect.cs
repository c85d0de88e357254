/*
 * Groups child effects into a sequence. initData builds each JSON entry under "effect" through
 * sessionDescription.createStoryEffect, and createUIEffect adds each child's action to an AcQueue
 * in list order.
 */
using UnityEngine;
using LitJson;


public class storyQueueEffect : storyBaseEffect
{
	/// <summary>
	/// Counts the filled slots in m_effectList. It can be smaller than the array length when some
	/// entries produced null.
	/// </summary>
	public int m_effectCount;
	public storyBaseEffect[] m_effectList;

	public storyQueueEffect ()
	{
		m_type = EffectType.queue;
	}

	public storyQueueEffect (storyQueueEffect other) : base(other)
	{
		m_effectCount = other.m_effectCount;
		if (m_effectCount > 0)
		{
			m_effectList = new storyBaseEffect[other.m_effectCount];
			for (int i = 0; i < m_effectList.Length; i++)
			{
				// Each child copies itself through its own virtual clone. The new array is sized
				// to the count, so the source's trailing null slots are dropped.
				m_effectList[i] = other.m_effectList[i].clone();
			}
		}
	}

	public override storyBaseEffect clone ()
	{
		return new storyQueueEffect(this);
	}
	
	public override void initData(JsonData jsData)
	{
		base.initData(jsData);
		if (litJson.have(jsData, "effect"))
		{
			int effectCount = jsData["effect"].Count;
			m_effectList = new storyBaseEffect[effectCount];
			m_effectCount = 0;
			for (int i = 0; i < effectCount; i++)
			{
				storyBaseEffect effect = sessionDescription.instance().createStoryEffect(jsData["effect"][i]);
				if (effect != null)
				{
					// Null results are skipped without leaving gaps. For example, three entries
					// where the second fails fill slots 0 and 1 and leave the count at 2.
					m_effectList[m_effectCount++] = effect;
				}
			}
		}
	}
	
	public override AcAction createUIEffect ()
	{
		AcQueue queue = new AcQueue();
		// Loops to m_effectCount, not the array length, so unfilled slots are never touched.
		for(int i = 0; i < m_effectCount; i++)
		{
			
			queue.addAction(m_effectList[i].createUIEffect());
		}
		return queue;
	}
}
