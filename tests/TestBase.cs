using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a cleared engine.</summary>
public abstract class TestBase
{
    protected TestBase() => Engine.Reset();
}
