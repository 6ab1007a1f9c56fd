/*
 * This is a serializable row update: the fields to write and whether to insert the row.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Services.SQLite.Example
{
	[System.Serializable]
	public struct UpdateRow
	{
		public List<UpdateField> fields;
		public bool doInsertRow;
	}
}
