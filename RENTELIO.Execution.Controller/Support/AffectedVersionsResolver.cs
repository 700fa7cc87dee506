/*
 * Computes once, at construction, the versions a release touches in an environment. These are the
 * release's own versions plus each active version that depends, directly or through versions added
 * along the way, on a component already in the set. GetAffectedVersions returns that cached list.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Execution.Controller.Support
{
	internal sealed class AffectedVersionsResolver
	{
		private IEnumerable<IVersion> affectedVersions;

		public IRelease Release { get; private set; }

		public IEnvironment Environment { get; private set; }

		public AffectedVersionsResolver(IRelease release, IEnvironment environment)
		{
			Release = release;
			Environment = environment;
			affectedVersions = ResolveAffectedVersions();
		}

		public IEnumerable<IVersion> GetAffectedVersions()
		{
			return affectedVersions;
		}

		private IEnumerable<IVersion> ResolveAffectedVersions()
		{
			List<IVersion> result = new List<IVersion>();
			result.AddRange(Release.Versions);
			// Active versions of components the release itself ships are left out, so the
			// release's versions stand for them.
			int[] releasedComponentIds = result.Select(x => x.Component.Id).ToArray();

			List<IVersion> activeVersionsToInspect = Environment.ActiveVersions
				.Select(x => x.Version)
				.Where(x => !releasedComponentIds.Contains(x.Component.Id))
				.ToList();

			int activeVersionsCount;
			int activeVersionsToInspectCount;
			// Passes repeat until one adds nothing. For example, if C depends on B and B depends
			// on a released A, one pass may add only B and the next adds C.
			do
			{
				activeVersionsCount = 0;
				activeVersionsToInspectCount = activeVersionsToInspect.Count;
				for (int i = activeVersionsToInspect.Count - 1; i >= 0; i--)
				{
					IVersion activeToInspect = activeVersionsToInspect[i];
					var dependencies = activeToInspect.DependsOn;
					// DependsOn entries are matched by their Id against component ids.
					if (dependencies.Count(x => result.Select(y => y.Component.Id).Contains(x.Id)) > 0)
					{
						activeVersionsToInspect.Remove(activeToInspect);
						result.Add(activeToInspect);
					}
					else
					{
						activeVersionsCount += 1;
					}
				}
			}
			while (activeVersionsCount != activeVersionsToInspectCount);

			return result;
		}
	}
}
