// Stand-in for LitJson.JsonMapper (LitJson not available here): real JSON, handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace LitJson
{
	public class JsonMapper
	{
		// Like LitJson: public instance fields and public read/write properties; unknown JSON members are ignored,
		// objects and lists are created anew, numbers stay numbers.
		class Resolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				foreach (MemberInfo m in objectType.GetMembers(BindingFlags.Public | BindingFlags.Instance))
				{
					FieldInfo f = m as FieldInfo;
					PropertyInfo p = m as PropertyInfo;
					if (f != null && !f.IsInitOnly)
						members.Add(f);
					else if (p != null && p.GetIndexParameters().Length == 0
						&& p.GetGetMethod() != null && p.GetSetMethod() != null)
						members.Add(p);
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty prop = base.CreateProperty(member, memberSerialization);
				prop.Readable = true;
				prop.Writable = true;
				return prop;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new Resolver(),
			MissingMemberHandling = MissingMemberHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
		};

		public static T ToObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj, settings);
		}
	}
}
