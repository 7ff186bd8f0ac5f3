using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace AutoGenerator
{
	///开始动画  
	public class TrailerData : RecordBase
	{
		///开始动画id  [C#, int]
		public int TrailerID;

		///对白id(单一一条动画可能对应多条对白)[C#, int]
		public int DialogCode;

		///归属于哪个关卡  [C#, int]
		public int BelongLevelID;

		///是否已一开始就播放动画  [C#, bool]
		public bool PlayAtStart;

		///是否是玩家对话(底板位置有区别)  [C#, bool]
		public bool IsPlayerTalk;

		///对话内容  [C#, string]
		public string DialogText;

		/// <summary>
		/// The read order must match the exported column order. Several rows can share one
		/// TrailerID.
		/// </summary>
		public override void Read(DataSerializer source)
		{
			source.Read(out TrailerID);
			source.Read(out DialogCode);
			source.Read(out BelongLevelID);
			source.Read(out PlayAtStart);
			source.Read(out IsPlayerTalk);
			source.Read(out DialogText);
		}
	}
}
