/*
 * Stand-in for the StrangeIoC injection attributes. They live in the global namespace because
 * the game writes [Inject] and [PostConstruct] in files whose only strange usings are other
 * namespaces (or none at all).
 */
using System;

/// <summary>
/// Marks a property or field (public or not, inherited too) to be filled by the injector: by its
/// declared type, and by name when one is given, e.g. [Inject(ContextKeys.CONTEXT_VIEW)].
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute
{
    public InjectAttribute()
    {
    }

    public InjectAttribute(object n)
    {
        name = n;
    }

    public object name { get; set; }
}

/// <summary>
/// Marks a parameterless method the injector calls once every [Inject] member is set.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class PostConstructAttribute : Attribute
{
}
