using System.Collections.Generic;

namespace BrataRen.Framework.Services.SQLite.Example
{
	[System.Serializable]
	public struct UpdateRow
	{
		public System.Collections.Generic.List<BrataRen.Framework.Services.SQLite.UpdateField> fields;
		public bool doInsertRow;
	}
}
