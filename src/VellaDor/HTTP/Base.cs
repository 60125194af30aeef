/*
 * Fills a subclass's public fields and properties from a SimpleJSON node by reflection.
 * SetProperties looks up each member under its lowercased name and hands the matching node to
 * SetField, which converts it according to the member's declared type. Int, float, bool, string
 * and lists of these are built directly. For any other type, the member type's own
 * SetProperties(JSONNode) is called on the member's current value, so nested objects go through
 * the same path and must already hold an instance.
 */
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;
namespace VellaDor.HTTP
{
	public class Base
	{
		public Base ()
		{
		}

		/// <summary>
		/// The member arrives as a plain object; isField picks the cast to FieldInfo or
		/// PropertyInfo, and the value is always read or written on this instance.
		/// </summary>
		void SetValue(object obj, bool isField, object value){
			if(isField)
				((FieldInfo)obj).SetValue(this, value);
			else
				((PropertyInfo)obj).SetValue(this, value, null);
		}

		object GetValue(object obj, bool isField){
			if(isField)
				return ((FieldInfo)obj).GetValue(this);
			else
				return ((PropertyInfo)obj).GetValue(this, null);
		}

		protected void SetField(object field, JSONNode node, bool isField){
			System.Type fieldType;
			if(isField){
				fieldType = ((FieldInfo)field).FieldType;
			}
			else{
				fieldType = ((PropertyInfo)field).PropertyType;
			}

			// Only exact type matches count; a long or double member, for example, falls through
			// to the nested-object branch.
			if(fieldType == typeof(int))
				SetValue(field, isField, node.AsInt);
			else if(fieldType == typeof(float))
				SetValue(field, isField, node.AsFloat);
			else if(fieldType == typeof(bool))
				SetValue(field, isField, node.AsBool);
			else if(fieldType == typeof(string))
				SetValue(field, isField, (string)node);
			else if(fieldType == typeof(List<int>)){
				List<int> list = new List<int>();
				// Each child becomes one element in order, so [1,2,3] gives a three-item list that
				// replaces the member's old value.
				foreach (JSONNode item in node.Childs) {
					list.Add(item.AsInt);
				}
				SetValue(field, isField, list);
			}else if(fieldType == typeof(List<float>)){
				List<float> list = new List<float>();
				foreach (JSONNode item in node.Childs) {
					list.Add(item.AsFloat);
				}
				SetValue(field, isField, list);
			}else if(fieldType == typeof(List<bool>)){
				List<bool> list = new List<bool>();
				foreach (JSONNode item in node.Childs) {
					list.Add(item.AsBool);
				}
				SetValue(field, isField, list);
			}else if(fieldType == typeof(List<string>)){
				List<string> list = new List<string>();
				foreach (JSONNode item in node.Childs) {
					list.Add(item);
				}
				SetValue(field, isField, list);
			}else{
				// The member type must expose SetProperties taking one JSONNode; it runs on the
				// existing value, which is updated in place rather than replaced.
				MethodInfo mySubClassMethod = fieldType.GetMethod("SetProperties");
				ParameterInfo[] parameters = mySubClassMethod.GetParameters();
				if(parameters.Length == 1 && parameters[0].ParameterType == typeof(JSONNode)){
					mySubClassMethod.Invoke(GetValue(field, isField),new object[] { node });
				}
			}
		}

		public void SetProperties(JSONNode node){
			System.Type myType = GetType ();

			FieldInfo[] fields = myType.GetFields();
			foreach (FieldInfo field in fields)
			{
				// A field named PlayerId reads key "playerid"; when the lookup compares equal to
				// null the member is skipped and keeps its value.
				if(node[field.Name.ToLower()] != null)
					SetField(field, node[field.Name.ToLower()], true);
			}
			PropertyInfo[] properties = myType.GetProperties();
			foreach (PropertyInfo property in properties)
			{
				if(node[property.Name.ToLower()] != null)
					SetField(property, node[property.Name.ToLower()], false);			
			}
		}

		/// <summary>
		/// Walks toCheck and its base classes, reducing generic types to their definitions, so a
		/// ListBase&lt;X&gt; matches typeof(ListBase&lt;&gt;).
		/// </summary>
		static bool IsSubclassOfRawGeneric(System.Type generic, System.Type toCheck) {
			while (toCheck != null && toCheck != typeof(object)) {
				var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
				if (generic == cur) {
					return true;
				}
				toCheck = toCheck.BaseType;
			}
			return false;
		}
	}
}
