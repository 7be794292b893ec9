/*
 * Builds the operations that work on the context alone from their JSON definitions. The base class
 * picks a builder by the object's "typeName" value, and each builder reads that operation's fields
 * and passes them to its constructor. Several builders also pass the whole object along.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using RennoRo.Sdk.Properties.Compiler;

namespace RennoRo.Sdk.Properties.NonDeviceOperations
{
    /// <summary>
    /// Compiles the operations that work on the context alone, by "typeName". Every variable name
    /// is a required field; an unknown "typeName" gives null.
    /// </summary>
    internal class NonDeviceOperationCompiler : SwitchCompiler<IOperation>
    {
        /// <summary>
        /// bitCount and offset are read as integers rather than as variable names, and timeMs is
        /// read as a long. "empty" ignores its JSON and returns one shared instance.
        /// </summary>
        public NonDeviceOperationCompiler() : base( compilers: new Dictionary<string, Func<JsonNode, IOperation>>
        {
            ["assign"] = json => new Assign( Field( json, "from" ), Field( json, "to" ) ),
            ["assignIf"] = json => new AssignIfOperation( Field( json, "condition" ), Field( json, "then" ), Field( json, "else" ), Field( json, "output" ), json ),
            ["bitmaskInsert"] = json => new BitmaskInsert( Field( json, "value" ), Field( json, "into" ), Field( json, "target" ),
                                                          json.AsObject().GetRequiredProperty( "bitCount" ).AsInt( json ),
                                                          json.AsObject().GetRequiredProperty( "offset" ).AsInt( json ), json ),
            ["concat"] = json => new ConcatOperation( Field( json, "first" ), Field( json, "second" ), Field( json, "output" ), json ),
            ["equals"] = json => new EqualsOperation( Comparer( json ), Field( json, "output" ) ),
            ["notEquals"] = json => new NotEqualsOperation( Comparer( json ), Field( json, "output" ) ),
            ["intToString"] = json => new IntToStringOperation( Field( json, "input" ), Field( json, "output" ), json ),
            ["stringToInt"] = json => new StringToIntOperation( Field( json, "input" ), Field( json, "output" ), json ),
            ["wait"] = json => new Wait( (uint)json.AsObject().GetRequiredProperty( "timeMs" ).AsLong( json ) ),
            ["empty"] = _ => EmptyOperation.Instance,
        }, "typeName" )
        {
        }

        /// <summary>
        /// Every variable-name field goes through here: the field must exist, and
        /// GetVariableAs&lt;string&gt; converts it with the enclosing object passed alongside.
        /// </summary>
        private static string Field( JsonNode json, string name ) =>
            json.AsObject().GetRequiredProperty( name ).GetVariableAs<string>( json );

        /// <summary>
        /// equals and notEquals share this pair, so both read "compare" and "compareTo".
        /// </summary>
        private static EqualityComparer Comparer( JsonNode json ) =>
            new EqualityComparer( Field( json, "compare" ), Field( json, "compareTo" ), json );
    }
}
