// Stand-in for the support framework's reflection helper (HP.SupportFramework.Common DynamicInvoke), called by
// SelvoNia.AWS to reach the service manager and the Common library by name.
using System;
using System.Reflection;

namespace HP.SupportFramework.Common
{
    /// <summary>
    /// Calls a member of a type in an assembly that is loaded by name.
    /// </summary>
    public static class DynamicInvoke
    {
        /// <summary>
        /// Loads the assembly, finds the type and calls the member: a method when isMethod is true (on instance,
        /// or static when isStatic is true), else reads the property or field. Returns the member's value.
        /// </summary>
        public static object Invoke(string assemblyName, string typeName, string memberName, object[] args, object instance = null, bool isMethod = false, bool isStatic = true)
        {
            Type type = Assembly.Load(assemblyName).GetType(typeName, true);
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            object target = isStatic ? null : instance;
            if (isMethod)
            {
                MethodInfo method = type.GetMethod(memberName, flags);
                if (method == null)
                {
                    throw new MissingMethodException(typeName, memberName);
                }
                return method.Invoke(target, args);
            }
            PropertyInfo property = type.GetProperty(memberName, flags);
            if (property != null)
            {
                return property.GetValue(target, args);
            }
            FieldInfo field = type.GetField(memberName, flags);
            if (field == null)
            {
                throw new MissingMemberException(typeName, memberName);
            }
            return field.GetValue(target);
        }
    }
}
