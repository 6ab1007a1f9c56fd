/*
 * Declares fluent builder interfaces for the field list, GROUP BY and ORDER BY parts of a SELECT.
 * Each builder is generic over its parent type T, and every chaining method returns the builder
 * itself. End closes the builder and hands back the parent. The constraint on T requires the
 * parent to implement a matching Apply method taking a sender Type and a string token. That gives
 * the parent a channel through which a nested builder can pass its text upward.
 */
using System;

namespace BrataRen.Framework.Services.SQLite
{
    /// <summary>
    /// Extending ISqliteFunctionParamsDelegate lets this interface stand as the parent T of the
    /// function-argument builders it returns, since those builders require their parent to be that
    /// delegate.
    /// </summary>
    public interface ISelectFields<T> : IParental, ISelectCaseWhenThenDelegate, ISqliteFunctionParamsDelegate where T : ISelectFieldsDelegate
    {
        // Aggregated functions
        ISelectFields<T> Count( string fieldName, string asAlias = null ); 
        /// <summary>
        /// Each aggregate comes in three forms. The first takes a field name with an optional
        /// alias. The second takes a field alias, a field name and a required alias. The third
        /// takes no field and opens an argument builder.
        /// </summary>
        ISelectFields<T> Count( string fieldAlias, string fieldName, string asAlias );
        /// <summary>
        /// The returned builder's End yields ISelectFields&lt;T&gt;, so chaining continues on this
        /// same field list once the argument is set.
        /// </summary>
        ISqliteAggregateFunctionParams<ISelectFields<T>> Count();

        ISelectFields<T> Sum( string fieldName, string asAlias = null );
        ISelectFields<T> Sum( string fieldAlias, string fieldName, string asAlias );
        ISqliteAggregateFunctionParams<ISelectFields<T>> Sum();

        ISelectFields<T> Distinct( string fieldName, string asAlias = null );
        ISelectFields<T> Distinct( string fieldAlias, string fieldName, string asAlias );
        ISqliteAggregateFunctionParams<ISelectFields<T>> Distinct();
        
        ISelectFields<T> Avg( string fieldName, string asAlias = null );
        ISelectFields<T> Avg( string fieldAlias, string fieldName, string asAlias );
        ISqliteAggregateFunctionParams<ISelectFields<T>> Avg();
        
        ISelectFields<T> Max( string fieldName, string asAlias = null );
        ISelectFields<T> Max( string fieldAlias, string fieldName, string asAlias );
        ISqliteAggregateFunctionParams<ISelectFields<T>> Max();

        ISelectFields<T> Min( string fieldName, string asAlias = null );
        ISelectFields<T> Min( string fieldAlias, string fieldName, string asAlias );
        ISqliteAggregateFunctionParams<ISelectFields<T>> Min();

        /// <summary>
        /// GroupConcat needs a separator in all three forms, including the builder-returning one.
        /// </summary>
        ISelectFields<T> GroupConcat( string fieldName, string separator, string asAlias = null );
        ISelectFields<T> GroupConcat( string fieldAlias, string fieldName, string separator, string asAlias );
        ISqliteAggregateFunctionParams<ISelectFields<T>> GroupConcat( string separator );

        /// <summary>
        /// Apart from JulianDay and Random, every function from here down exists only in
        /// builder-returning form, so its argument is supplied through SetField or SetExpr on the
        /// returned builder.
        /// </summary>
        ISqliteAggregateFunctionParams<ISelectFields<T>> Substr( int start, int length );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Trim( string chars = null );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Ltrim( string chars = null );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Rtrim( string chars = null );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Length();

        ISqliteAggregateFunctionParams<ISelectFields<T>> Replace( string pattern, string replacement );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Upper();
        ISqliteAggregateFunctionParams<ISelectFields<T>> Lower();

        ISqliteAggregateFunctionParams<ISelectFields<T>> Instr( string substr );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Coalesce(params string[] expressions );

        ISqliteAggregateFunctionParams<ISelectFields<T>> IfNull( string rightExpression );
        
        ISqliteAggregateFunctionParams<ISelectFields<T>> NullIf( string rightExpression );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Date( params string[] modifiers );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Time( params string[] modifiers );

        ISqliteAggregateFunctionParams<ISelectFields<T>> DateTime( params string[] modifiers );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Strftime( string format, params string[] modifiers );

        /// <summary>
        /// JulianDay and Random take only an optional alias and return the field list directly,
        /// with no argument builder.
        /// </summary>
        ISelectFields<T> JulianDay( string asAlias = null );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Abs();

        ISelectFields<T> Random( string asAlias = null );

        ISqliteAggregateFunctionParams<ISelectFields<T>> Round( int precision );

        /// <summary>
        /// Takes one field alias and any number of field names in a single call.
        /// </summary>
        ISelectFields<T> Batch( string fieldAlias, params string[] fieldNames );

        /// <summary>
        /// Opens a CASE builder whose parent is this field list; K is passed through as its second
        /// type argument.
        /// </summary>
        ISelectCaseWhenThen<ISelectFields<T>, K> Case<K>( string fieldAlias, string fieldName, string asAlias );

        ISelectCaseWhenThen<ISelectFields<T>, K> Case<K>( string fieldName, string asAlias = null );

        ISelectFields<T> Field( string fieldName, string asAlias = null );
        ISelectFields<T> Field( string fieldAlias, string fieldName, string asAlias );

        /// <summary>
        /// Opens an argument builder that carries no function name, for a plain expression in the
        /// field list.
        /// </summary>
        ISqliteAggregateFunctionParams<ISelectFields<T>> Expr();
        
        /// <summary>
        /// Returns the parent builder that opened this field list.
        /// </summary>
        T End();
    }
    
    public interface ISelectGroupByDelegate 
    { 
        void ApplySelectGroupBy ( Type sender, String token );
    }

    /// <summary>
    /// SetField can be called repeatedly to list several grouping fields before End returns to the
    /// parent.
    /// </summary>
    public interface ISelectGroupBy<T> where T : ISelectGroupByDelegate
    {
        ISelectGroupBy<T> SetField( string fieldName );
        ISelectGroupBy<T> SetField( string fieldAlias, string fieldName );
        T End();
    }
    
    public interface ISelectOrderByDelegate 
    { 
        void ApplySelectOrderBy ( Type sender, String token );
    }

    /// <summary>
    /// Asc, Desc and Random each return the same builder, so several sort terms can be chained in
    /// call order before End.
    /// </summary>
    public interface ISelectOrderBy<T> where T : ISelectOrderByDelegate
    {
        ISelectOrderBy<T> Asc( string fieldName );
        ISelectOrderBy<T> Asc( string fieldAlias, string fieldName );

        ISelectOrderBy<T> Desc( string fieldName );
        ISelectOrderBy<T> Desc( string fieldAlias, string fieldName );

        ISelectOrderBy<T> Random();

        T End();
    }
    
}
