using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace AutoGenerator
{
	///报个虚假战绩名字  
	public class FakeNameData : RecordBase
	{
		///ID  [C#, int, key]
		public int ID;

		///名  [C#, string]
		public string FirstName;

		///姓  [C#, string]
		public string SecondName;

		/// <summary>
		/// The read order must match the exported column order.
		/// </summary>
		public override void Read(DataSerializer source)
		{
			source.Read(out ID);
			source.Read(out FirstName);
			source.Read(out SecondName);
		}
	}
}
