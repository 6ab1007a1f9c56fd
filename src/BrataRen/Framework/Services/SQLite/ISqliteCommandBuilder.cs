/*
 * Declares the contracts shared by the SQLite query builders. GetCommandText produces the finished
 * query string. The delegate interfaces let a nested builder pass a sub-select query, or a
 * function token with its alias, back to its parent. ISqliteFunctionParams sets a function
 * argument either as a field reference or as a literal of one of six types.
 * ISqliteAggregateFunctionParams adds IfNull and NullIf scopes, plus End, which returns the
 * parent.
 */
using System;
namespace BrataRen.Framework.Services.SQLite
{
    public interface ISqliteCommandBuilder
    {
        /// <summary>
        /// Create the sqlite query and returns the query string
        /// </summary>
        /// <returns>The command text.</returns>
        String GetCommandText();
    }
    
    public interface ISubSelectDelegate
    {
        void ApplySubSelect( Type sender, String query );
    }

    public interface ISqliteFunctionParamsDelegate
    {
        /// <summary>
        /// The sender Type, the token and the alias are all the parent receives from a finished
        /// function builder.
        /// </summary>
        void ApplySqliteFunction( Type sender, String token, String asAlias );
    }

    public interface ISqliteFunctionParams<T>
    {
        T SetField( string fieldName, string asAlias = null );
        T SetField( string fieldAlias, string fieldName, string asAlias );
        T SetExpr( string value, string asAlias = null );
        T SetExpr( int value, string asAlias = null );
        T SetExpr( float value, string asAlias = null );
        T SetExpr( double value, string asAlias = null );
        T SetExpr( bool value, string asAlias = null );
        /// <summary>
        /// Every SetExpr overload returns T, the parent, so setting one argument also finishes this
        /// builder in a chain.
        /// </summary>
        T SetExpr( DateTime value, string asAlias = null );
    }

    /// <summary>
    /// Because it also extends ISqliteFunctionParamsDelegate, this builder can itself act as the
    /// parent of a further nested function builder.
    /// </summary>
    public interface ISqliteAggregateFunctionParams<T> : ISqliteFunctionParamsDelegate, ISqliteFunctionParams<T>
        where T : ISqliteFunctionParamsDelegate
    {
        /// <summary>
        /// The scope returned is typed on this builder, so the IfNull or NullIf part nests inside
        /// the current function rather than returning to T.
        /// </summary>
        ISqliteAggregateFunctionsScope<ISqliteAggregateFunctionParams<T>> IfNull( string leftValueFieldName );
        ISqliteAggregateFunctionsScope<ISqliteAggregateFunctionParams<T>> IfNull( string leftValueFieldAlias, string leftValueFieldName );

        ISqliteAggregateFunctionsScope<ISqliteAggregateFunctionParams<T>> NullIf( string leftValueFieldName );
        ISqliteAggregateFunctionsScope<ISqliteAggregateFunctionParams<T>> NullIf( string leftValueFieldAlias, string leftValueFieldName );
    
        T End();
    }
    
}
