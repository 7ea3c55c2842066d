/*
 * Wraps LitJson's JsonMapper with a pass over the intermediate JsonData tree that deletes keys for
 * members to be left out. Both directions go through text, JsonData, Prune and text again, and
 * differ only in the JsonIgnoreWhen flag they pass. Prune carries the declared type down, so
 * nested members are checked too.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace LitJson
{
    /// <summary>
    /// JsonMapper with the game's JsonIgnore honoured: members marked with it, and constants, are
    /// left out of the written JSON and skipped when it is read back.
    /// </summary>
    public static class JsonIgnoreMapper
    {
        public static string ToJson(object obj)
        {
            JsonData data = JsonMapper.ToObject(JsonMapper.ToJson(obj));
            Prune(data, obj.GetType(), JsonIgnoreWhen.Serializing);
            return data.ToJson();
        }

        public static T ToObject<T>(string json)
        {
            JsonData data = JsonMapper.ToObject(json);
            Prune(data, typeof(T), JsonIgnoreWhen.Deserializing);
            return JsonMapper.ToObject<T>(data.ToJson());
        }

        private static void Prune(JsonData data, Type type, JsonIgnoreWhen when)
        {
            if (data == null || type == null) return;
            if (data.IsArray)
            {
                // The element type comes from the array or the first generic argument, e.g.
                // List<Foo> gives Foo; with neither it is null, and the items are left as they
                // are.
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments().FirstOrDefault();
                foreach (JsonData item in data) Prune(item, element, when);
                return;
            }
            if (!data.IsObject) return;
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                Type value = type.GetGenericArguments().LastOrDefault();
                // Keys are copied first so removals can't disturb the loop; dictionary keys are
                // data, not member names, so only values are pruned.
                foreach (string key in data.Keys.ToList()) Prune(data[key], value, when);
                return;
            }
            foreach (string key in data.Keys.ToList())
            {
                MemberInfo member = type.GetMember(key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).FirstOrDefault();
                JsonIgnore ignore = member == null ? null : member.GetCustomAttribute<JsonIgnore>();
                FieldInfo field = member as FieldInfo;
                // The attribute drops the key when its flags overlap the pass, e.g.
                // Serializing|Deserializing (3) & Serializing (1) is 1, while Never (0) never
                // drops it; const and static fields are dropped in both passes.
                if ((ignore != null && (ignore.Usage & when) != 0) || (field != null && (field.IsLiteral || field.IsStatic)))
                {
                    ((IDictionary)data).Remove(key);
                    continue;
                }
                // A key with no matching public member, or a member that is neither field nor
                // property, gives a null type, which ends the walk below it.
                Type memberType = field != null ? field.FieldType : (member as PropertyInfo)?.PropertyType;
                Prune(data[key], memberType, when);
            }
        }
    }
}
