/*
 * This is a fluent builder for a SELECT nested inside an enclosing builder of type T. Clause
 * methods return the same sub-select, and End hands control back to the enclosing builder.
 * Overloads that take an expression string finish the clause at once. The ones without it return a
 * scope for building the expression, which leads back to this sub-select.
 */
namespace BrataRen.Framework.Services.SQLite
{
	public interface ISubSelect<T> : ISelect, ISqliteCommandBuilder, ISelectFieldsDelegate, IExprDelegate, IJoinOrSubQueryExprDelegate, IConditionalExprDelegate, ISelectGroupByDelegate, ISelectOrderByDelegate, IHavingExprDelegate, ISubSelectDelegate where T : ISubSelectDelegate
	{
		ISubSelect<T> Select(string tableName, string asAlias = null);
		ISubSelect<T> Fields(params string[] fields);
		/// <summary>
		/// This overload returns a field builder instead of taking the names directly.
		/// </summary>
		ISelectFields<ISubSelect<T>> Fields();
		ISubSelect<T> LeftJoin(string tableName, string asAlias, string expression);
		IJoinOrSubQueryExprScope<ISubSelect<T>> LeftJoin(string tableName, string asAlias);
		ISubSelect<T> RightJoin(string tableName, string asAlias, string expression);
		IJoinOrSubQueryExprScope<ISubSelect<T>> RightJoin(string tableName, string asAlias);
		ISubSelect<T> InnerJoin(string tableName, string asAlias, string expression);
		IJoinOrSubQueryExprScope<ISubSelect<T>> InnerJoin(string tableName, string asAlias);
		ISubSelect<T> CrossJoin(string tableName, string asAlias, string expression);
		IJoinOrSubQueryExprScope<ISubSelect<T>> CrossJoin(string tableName, string asAlias);
		ISubSelect<T> FullOuterJoin(string tableName, string asAlias, string expression);
		IJoinOrSubQueryExprScope<ISubSelect<T>> FullOuterJoin(string tableName, string asAlias);
		ISubSelect<T> Where(params string[] expressions);
		IConditionalExprScope<ISubSelect<T>> Where();
		ISubSelect<T> OrderBy(string fieldName, OrderType orderType);
		ISubSelect<T> OrderBy(string fieldAlias, string fieldName, OrderType orderType);
		ISelectOrderBy<ISubSelect<T>> OrderBy();
		ISubSelect<T> GroupBy(string fieldName);
		ISubSelect<T> GroupBy(string fieldAlias, string fieldName);
		ISelectGroupBy<ISubSelect<T>> GroupBy();
		ISubSelect<T> Having(params string[] expressions);
		IHavingExprScope<ISubSelect<T>> Having();
		/// <summary>
		/// skip defaults to 0, so Limit(10) means first 10 with no skip.
		/// </summary>
		ISubSelect<T> Limit(int first, int skip = 0);
		T End();
	}

	/// <summary>
	/// This is the sort direction that the OrderBy overloads take.
	/// </summary>
	public enum OrderType
	{
		ASC,
		DESC,
	}
}
