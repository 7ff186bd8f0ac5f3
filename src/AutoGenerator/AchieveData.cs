using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace AutoGenerator
{
	///成就  
	public class AchieveData : RecordBase
	{
		///成就表  [C#, int]
		public int ID;

		///icon  [C#, string]
		public string Icon;

		///类别  [C#, AchieveType]
		public AchieveType Type;

		///完成数目  [C#, int]
		public int Count;

		///完成奖励  [C#, int]
		public int Coin;

		///说明  [C#, string]
		public string Description;

		/// <summary>
		/// Fields must be read in exactly the order the exporter wrote them. Enums are stored as
		/// ints.
		/// </summary>
		public override void Read(DataSerializer source)
		{
			source.Read(out ID);
			source.Read(out Icon);
			int tmp_Type;
			source.Read(out tmp_Type);
			Type = (AchieveType)tmp_Type;
			source.Read(out Count);
			source.Read(out Coin);
			source.Read(out Description);
		}
	}
}
