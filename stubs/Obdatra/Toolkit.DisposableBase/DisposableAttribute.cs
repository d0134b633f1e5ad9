// Stand-in for the suite's disposal toolkit (Torrimex.Toolkit.DisposableBase), written from the Radar application's calls.
using System;

namespace Torrimex.Toolkit.DisposableBase
{
    /// <summary>Marks a field whose object a <see cref="Disposable"/> disposes when it is disposed itself.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DisposableAttribute : Attribute
    {
    }
}
