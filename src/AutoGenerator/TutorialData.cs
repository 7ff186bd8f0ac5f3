using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace AutoGenerator
{
	///新手教学  
	public class TutorialData : RecordBase
	{
		///事件ID  [C#, int]
		public int EventID;

		///节点ID  [C#, int]
		public int NodeID;

		///触发条件  [C#, NodeTriggerCondition]
		public NodeTriggerCondition TriggerCondition;

		///检查目标  [C#, NodeCheckTarget]
		public NodeCheckTarget CheckTarget;

		///动画模式  [C#, NodeAnimationType]
		public NodeAnimationType AnimationType;

		///节点名称(无用)  [C#, string]
		public string LabelText;

		///提示文本  [C#, string]
		public string TipText;

		///用户自定义位置  [C#, string]
		public string DefinePosition;

		///gui中的位置  [C#, TipMMPosition]
		public TipMMPosition MMPosition;

		///是否暂停游戏  [C#, bool]
		public bool PauseGame;

		///是否记录节点  [C#, bool]
		public bool IsRecordNode;

		///前置事件ID  [C#, int]
		public int PrevEventID;

		///前置节点ID  [C#, int]
		public int PrevNodeID;

		/// <summary>
		/// The read order must match the exported column order. The four enum columns are stored as
		/// ints and cast without validation.
		/// </summary>
		public override void Read(DataSerializer source)
		{
			source.Read(out EventID);
			source.Read(out NodeID);
			int tmp_TriggerCondition;
			source.Read(out tmp_TriggerCondition);
			TriggerCondition = (NodeTriggerCondition)tmp_TriggerCondition;
			int tmp_CheckTarget;
			source.Read(out tmp_CheckTarget);
			CheckTarget = (NodeCheckTarget)tmp_CheckTarget;
			int tmp_AnimationType;
			source.Read(out tmp_AnimationType);
			AnimationType = (NodeAnimationType)tmp_AnimationType;
			source.Read(out LabelText);
			source.Read(out TipText);
			source.Read(out DefinePosition);
			int tmp_MMPosition;
			source.Read(out tmp_MMPosition);
			MMPosition = (TipMMPosition)tmp_MMPosition;
			source.Read(out PauseGame);
			source.Read(out IsRecordNode);
			source.Read(out PrevEventID);
			source.Read(out PrevNodeID);
		}
	}
}
