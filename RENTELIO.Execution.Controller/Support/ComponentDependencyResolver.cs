/*
 * Orders the components of the affected versions by their dependencies. The constructor builds a
 * graph with an edge from each component to each of its dependencies that is itself among the
 * affected components, so outside dependencies are ignored. It sorts the graph topologically once
 * and keeps that order for both sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Development;
using QuikGraph;
using QuikGraph.Algorithms;

namespace RENTELIO.Execution.Controller.Support
{
  internal sealed class ComponentDependencyResolver
  {
    private IEnumerable<IComponent> dependencyGraphTopologicallySorted;

    private AdjacencyGraph<IComponent, Edge<IComponent>> CreateDependencyGraph(
      IEnumerable<IVersion> affectedVersions) {
      AdjacencyGraph<IComponent, Edge<IComponent>> graph =
        new AdjacencyGraph<IComponent, Edge<IComponent>>();
      graph.AddVertexRange(affectedVersions.Select(x => x.Component));
      foreach (IVersion version in affectedVersions)
      {
        foreach (IComponent dependency in version.DependsOn)
        {
          if (graph.ContainsVertex(dependency))
          {
            graph.AddEdge(new Edge<IComponent>(version.Component,
              dependency));
          }
        }
      }
      return graph;
    }

    public ComponentDependencyResolver(IEnumerable<IVersion> affectedVersions) {
      AdjacencyGraph<IComponent, Edge<IComponent>> dependencyGraph =
        this.CreateDependencyGraph(affectedVersions);
      // If A depends on B, the edge A→B puts A before B. A dependency cycle makes the sort throw.
      this.dependencyGraphTopologicallySorted =
        dependencyGraph.TopologicalSort();
      dependencyGraph.Clear();
    }

    public IEnumerable<IComponent> GetActivationSequence() {
      // Reversing puts dependencies first, so B is activated before A. Deactivation keeps the
      // sorted order, so A stops before B.
      return this.dependencyGraphTopologicallySorted.Reverse();
    }

    public IEnumerable<IComponent> GetDeactivationSequence() {
      return this.dependencyGraphTopologicallySorted;
    }
  }
}
