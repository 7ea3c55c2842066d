/*
 * Marks a property for injection, with an optional name as key.
 */
using System;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute
{
    public Inject() {}

    public Inject(object n)
    {
        name = n;
    }

    public object name { get; set; }
}
