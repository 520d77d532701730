/*
 * JSON contract resolver that also serializes a type's public static properties. It also lets
 * properties with any setter, including a non-public one, be written during deserialization.
 */
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

public class StaticPropertyContractResolver : DefaultContractResolver
{
  protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(System.Type objectType)
  {
    var allProperties = base.GetSerializableMembers(objectType);

    // Only public static properties are added; static fields are not.
    var staticProperties = objectType.GetProperties(BindingFlags.Static | BindingFlags.Public);

    allProperties.AddRange(staticProperties);

    return allProperties;
  }

  protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
  {
    var property = base.CreateProperty(member, memberSerialization);

    if (!property.Writable)
    {
      var propertyInfo = member as PropertyInfo;
      if (propertyInfo != null)
      {
        // Passing true also finds non-public setters, so a property with a private set is still
        // filled when reading JSON.
        var containsSetter = propertyInfo.GetSetMethod(true) != null;
        property.Writable = containsSetter;
      }
    }

    return property;
  }
}
