/*
 * Small dictionary helpers for adding entries in bulk and for lookups that fall back to a default.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Utilities
{
    internal static class IDictionaryExtensions
    {
        public static void AddRange<TKey,TValue>( this IDictionary<TKey,TValue> dictionary, IEnumerable<KeyValuePair<TKey,TValue>> newEntries )
        { 
            foreach(var entry in newEntries )
            {
                // Add throws on a duplicate key, and any entries added before the duplicate stay
                // in the dictionary.
                dictionary.Add( entry );
            }
        }

        public static TValue GetValueOrDefault<TKey,TValue>(this IDictionary<TKey, TValue> items, TKey key, TValue defaultValue = default ) =>
            items.TryGetValue( key, out var value) ? value : defaultValue;

        public static TMapped MapOrDefault<TMapped>(this IDictionary<string, JsonNode?> items, string key, Func<JsonNode, TMapped> map, TMapped defaultReturn = default)
        {
            // A missing key and a key holding null both return the default, so map is never given
            // null.
            if ( !items.TryGetValue(key, out var value ) || value is null )
            {
                return defaultReturn;
            }

            return map( value );
        }
    }
}
