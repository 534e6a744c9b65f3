/*
 * Registers each class in an assembly that carries RegisterAttribute as all its interfaces, with a
 * new instance per resolve, or one shared instance when Singleton is true. Classes without the
 * attribute match neither filter, since a null result compares unequal to both true and false.
 */
using System;
using System.Reflection;
using Autofac;

namespace RalvoRo
{
    /// Marks a class that goes into the container as its interfaces.
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        public bool Singleton { get; set; }

        public static void RegisterTypes(ContainerBuilder builder, Assembly assembly)
        {
            builder.RegisterAssemblyTypes(assembly).Where(type => type.GetCustomAttribute<RegisterAttribute>()?.Singleton == false).AsImplementedInterfaces();
            builder.RegisterAssemblyTypes(assembly).Where(type => type.GetCustomAttribute<RegisterAttribute>()?.Singleton == true).AsImplementedInterfaces().SingleInstance();
        }
    }
}
