/*
 * Picks an index at random, with each entry's chance in proportion to its float weight, and can
 * return a matching value from a parallel array. The weights are summed on every draw, so they
 * need not add up to any fixed total. SetMax adds a filler slot that brings the total up to a
 * chosen sum.
 */
using System;
using System.Collections.Generic;

namespace ObteVia
{
	/// <summary>
	/// 確率テーブル
	/// </summary>
	public class ProbabilityTable<T>
	{
		private T[] values;
		private float[] table;
		public ProbabilityTable(float[] table) : this(table, null) { }
		public ProbabilityTable(List<float> table) : this(table.ToArray(), null) { }
		public ProbabilityTable(List<float> table, List<T> values) : this(table.ToArray(), values.ToArray()) { }

		private Random random = new Random();

		public ProbabilityTable(float[] table, T[] values)
		{
			this.table = table;
			if (values != null)
			{
				// Weights and values must pair one-to-one; with no values, Next returns
				// default(T).
				if (table.Length != values.Length) throw (new ApplicationException("確率テーブルとオブジェクトリストの要素数が異なります"));
				this.values = values;
			}
		}

		/// <summary>
		/// 確率の最大値を、フリースロットに設定する
		/// </summary>
		/// <param name='sumValue'>
		/// 最大値　省略時は100
		/// </param>
		public void SetMax(float sumValue = 100f)
		{
			float total = 0f;
			foreach(var t in table){
				total += t;
			}

			// The filler weight is sumValue minus the current total, so {30, 20} with 100 becomes
			// {30, 20, 50}. Its paired value is default(T).
			var list = new List<float>(table);
			list.Add(sumValue - total);

			if (values != null)
			{
				var valueList = new List<T>(values);
				valueList.Add(default(T));
				this.values = valueList.ToArray();
			}
			this.table = list.ToArray();
		}

		/// <summary>
		///抽出
		/// </summary>
		public int NextIndex()
		{
			return GetStopNum(table);
		}

		public T Next()
		{
			// 値のリストが存在するときのみ
			if (values == null) return default(T);

			return values[GetStopNum(table)];
		}


		// 当選する項目を算出する
		private int GetStopNum(float[] table)
		{
			// 項目IDのリストをつくって、リールに設定する
			var arySum = 0f;
			foreach (float arg in table)
			{
				arySum += arg;
			}

			// 合計値から乱数を求める
			var aryRandom = (float)random.NextDouble() * arySum;

			// 確率の元になっている値からチェックしていく
			// 合計値に対する比率ではないので注意
			var aryStock = 0F;
			for (var i = 0; i < table.Length; i++)
			{
				float arg = table[i];
				// The comparisons are strict, so a zero-weight entry is never chosen. Example with
				// {0, 1, 1} and a draw of 1.3: index 0 fails, index 1 spans 0–1 and fails, and
				// index 2 spans 1–2 and wins.
				if (aryRandom > aryStock && aryRandom < aryStock + arg)
				{
					return i;
				}
				aryStock += arg;
			}

			// A draw that lands exactly on a boundary matches no entry and falls back to index 0.
			return 0;
		}
	}
}
