/*
 * Script contracts. The base exposes the release, the deployment Guid and the location id; the
 * generic form adds Steps, restricted to ScriptStep types.
 */
using System;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.Scripting
{
    public interface IScript
    {
        ReleaseInfo Release { get; }
        Guid DeploymentUniqueIdentifier { get; }
        int LocationId { get; }
    }

    public interface IScript<TScriptStep> : IScript
        where TScriptStep : ScriptStep
    {
        System.Collections.Generic.IEnumerable<TScriptStep> Steps { get; }
    }
}
