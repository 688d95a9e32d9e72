using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace EduUtils.GameUtil
{
	/// <summary>Decides which number of [min, max) a Randomizer gives next.</summary>
	public abstract class RandomRule
	{
		protected int min, max;
		protected int last = -1;
		protected readonly List<int> blocked = new List<int>();

		public void Init(int min, int max)
		{
			this.min = min;
			this.max = max;
		}

		/// <summary>Keeps n from being given until Reset.</summary>
		public void addBlock(int n)
		{
			if (!blocked.Contains(n))
				blocked.Add(n);
		}

		/// <summary>The number given out last (-1 before the first).</summary>
		public int getLastBlock()
		{
			return last;
		}

		public virtual bool hasNumbersLeft()
		{
			return Numbers(true).Count > 0;
		}

		public virtual void Reset()
		{
			blocked.Clear();
		}

		public abstract int Next(bool block);

		protected virtual bool IsFree(int n)
		{
			return !blocked.Contains(n);
		}

		protected List<int> Numbers(bool onlyFree)
		{
			var list = new List<int>();
			for (int i = min; i < max; i++)
				if (!onlyFree || IsFree(i))
					list.Add(i);
			return list;
		}

		protected int Give(List<int> from)
		{
			last = from.Count == 0 ? min : from[Random.Range(0, from.Count)];
			return last;
		}
	}

	public static class RandomizerRules
	{
		/// <summary>The default: each number once until Reset. Run out without Reset, it starts over
		/// (numbers blocked with addBlock stay out while anything else is left).</summary>
		public class Unique : RandomRule
		{
			readonly List<int> used = new List<int>();

			protected override bool IsFree(int n)
			{
				return base.IsFree(n) && !used.Contains(n);
			}

			public override void Reset()
			{
				base.Reset();
				used.Clear();
			}

			public override int Next(bool block)
			{
				List<int> free = Numbers(true);
				if (free.Count == 0)
				{
					used.Clear();
					free = Numbers(true);
					if (free.Count == 0)
						free = Numbers(false);
				}
				int n = Give(free);
				if (block && !used.Contains(n))
					used.Add(n);
				return n;
			}
		}

		/// <summary>Never runs out and never gives the same number twice in a row (when it has two or more).</summary>
		public class SemiRandom : RandomRule
		{
			public override bool hasNumbersLeft()
			{
				return true;
			}

			public override int Next(bool block)
			{
				List<int> free = Numbers(true);
				if (free.Count == 0)
					free = Numbers(false);
				if (free.Count > 1)
					free.Remove(last);
				return Give(free);
			}
		}
	}

	/// <summary>Gives random indexes of an array (or numbers of [min, max)) by its rule.</summary>
	public class Randomizer
	{
		public RandomRule randomRule;
		readonly bool blockGiven = true;

		public Randomizer(Array items) : this(0, items.Length) { }

		/// <summary>blockGiven false: getRandom() gives numbers without using them up.</summary>
		public Randomizer(Array items, bool blockGiven) : this(0, items.Length)
		{
			this.blockGiven = blockGiven;
		}

		/// <summary>Numbers of [min, max), max excluded as in Random.Range.</summary>
		public Randomizer(int min, int max) : this(new RandomizerRules.Unique(), min, max) { }

		Randomizer(RandomRule rule, int min, int max)
		{
			randomRule = rule;
			randomRule.Init(min, max);
		}

		public static Randomizer CreateRandomizer<TRule>(Array items) where TRule : RandomRule, new()
		{
			return new Randomizer(new TRule(), 0, items.Length);
		}

		public int getRandom()
		{
			return randomRule.Next(blockGiven);
		}

		/// <summary>block false: the number is given but not used up.</summary>
		public int getRandom(bool block)
		{
			return randomRule.Next(block);
		}
	}

	/// <summary>Travel times at the speed of distance per time.</summary>
	public class TimeCalculator
	{
		readonly float speed;

		public TimeCalculator(float distance, float time)
		{
			speed = time > 0 ? distance / time : 0;
		}

		public float calcTime(Vector3 from, Vector3 to)
		{
			return speed > 0 ? Vector3.Distance(from, to) / speed : 0;
		}
	}
}
