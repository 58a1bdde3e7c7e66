// Stand-in for DotSpatial.Serialization.XmlSerializer/XmlDeserializer (DotSpatial is not served):
// hands on to Newtonsoft.Json with type names, so what is written reads back as the same types.
// Properties marked [ShallowCopy] are left out.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DotSpatial.Serialization
{
    public class XmlSerializer
    {
        public string Serialize(object graph)
        {
            return JsonConvert.SerializeObject(graph, SerializationSettings.Settings);
        }
    }

    public class XmlDeserializer
    {
        public T Deserialize<T>(string xml)
        {
            return JsonConvert.DeserializeObject<T>(xml, SerializationSettings.Settings);
        }
    }

    internal static class SerializationSettings
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ContractResolver = new SkipShallowCopyResolver()
        };

        private class SkipShallowCopyResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member.GetCustomAttribute<ShallowCopy>(true) != null)
                {
                    property.Ignored = true;
                }
                return property;
            }
        }
    }
}
