namespace BrataRen.Framework.Services.SQLite
{
	public interface ISubSelect<T> : BrataRen.Framework.Services.SQLite.ISelect, BrataRen.Framework.Services.SQLite.ISqliteCommandBuilder, BrataRen.Framework.Services.SQLite.ISelectFieldsDelegate, BrataRen.Framework.Services.SQLite.IExprDelegate, BrataRen.Framework.Services.SQLite.IJoinOrSubQueryExprDelegate, BrataRen.Framework.Services.SQLite.IConditionalExprDelegate, BrataRen.Framework.Services.SQLite.ISelectGroupByDelegate, BrataRen.Framework.Services.SQLite.ISelectOrderByDelegate, BrataRen.Framework.Services.SQLite.IHavingExprDelegate, BrataRen.Framework.Services.SQLite.ISubSelectDelegate where T : BrataRen.Framework.Services.SQLite.ISubSelectDelegate
	{
		BrataRen.Framework.Services.SQLite.ISubSelect<T> Select(string tableName, string asAlias = null);
		BrataRen.Framework.Services.SQLite.ISubSelect<T> Fields(params string[] fields);
		BrataRen.Framework.Services.SQLite.ISelectFields<BrataRen.Framework.Services.SQLite.ISubSelect<T>> Fields();
		BrataRen.Framework.Services.SQLite.ISubSelect<T> LeftJoin(string tableName, string asAlias, string expression);
		BrataRen.Framework.Services.SQLite.IJoinOrSubQueryExprScope<BrataRen.Framework.Services.SQLite.ISubSelect<T>> LeftJoin(string tableName, string asAlias);
		BrataRen.Framework.Services.SQLite.ISubSelect<T> RightJoin(string tableName, string asAlias, string expression);
		BrataRen.Framework.Services.SQLite.IJoinOrSubQueryExprScope<BrataRen.Framework.Services.SQLite.ISubSelect<T>> RightJoin(string tableName, string asAlias);
		BrataRen.Framework.Services.SQLite.ISubSelect<T> InnerJoin(string tableName, string asAlias, string expression);
		BrataRen.Framework.Services.SQLite.IJoinOrSubQueryExprScope<BrataRen.Framework.Services.SQLite.ISubSelect<T>> InnerJoin(string tableName, string asAlias);
		BrataRen.Framework.Services.SQLite.ISubSelect<T> CrossJoin(string tableName, string asAlias, string expression);
		BrataRen.Framework.Services.SQLite.IJoinOrSubQueryExprScope<BrataRen.Framework.Services.SQLite.ISubSelect<T>> CrossJoin(string tableName, string asAlias);
		BrataRen.Framework.Services.SQLite.ISubSelect<T> FullOuterJoin(string tableName, string asAlias, string expression);
		BrataRen.Framework.Services.SQLite.IJoinOrSubQueryExprScope<BrataRen.Framework.Services.SQLite.ISubSelect<T>> FullOuterJoin(string tableName, string asAlias);
		BrataRen.Framework.Services.SQLite.ISubSelect<T> Where(params string[] expressions);
		BrataRen.Framework.Services.SQLite.IConditionalExprScope<BrataRen.Framework.Services.SQLite.ISubSelect<T>> Where();
		BrataRen.Framework.Services.SQLite.ISubSelect<T> OrderBy(string fieldName, BrataRen.Framework.Services.SQLite.OrderType orderType);
		BrataRen.Framework.Services.SQLite.ISubSelect<T> OrderBy(string fieldAlias, string fieldName, BrataRen.Framework.Services.SQLite.OrderType orderType);
		BrataRen.Framework.Services.SQLite.ISelectOrderBy<BrataRen.Framework.Services.SQLite.ISubSelect<T>> OrderBy();
		BrataRen.Framework.Services.SQLite.ISubSelect<T> GroupBy(string fieldName);
		BrataRen.Framework.Services.SQLite.ISubSelect<T> GroupBy(string fieldAlias, string fieldName);
		BrataRen.Framework.Services.SQLite.ISelectGroupBy<BrataRen.Framework.Services.SQLite.ISubSelect<T>> GroupBy();
		BrataRen.Framework.Services.SQLite.ISubSelect<T> Having(params string[] expressions);
		BrataRen.Framework.Services.SQLite.IHavingExprScope<BrataRen.Framework.Services.SQLite.ISubSelect<T>> Having();
		BrataRen.Framework.Services.SQLite.ISubSelect<T> Limit(int first, int skip = 0);
		T End();
	}

	public enum OrderType
	{
		ASC,
		DESC,
	}
}
