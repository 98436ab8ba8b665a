/*
 * Builds an untyped engine from code strings; implementers are disposable.
 */
using System;
using System.Collections.Generic;

namespace JalleRio.Windows.PdomIntegration.Interfaces
{
	public interface IJsExecutor : IDisposable
	{
		object SetupEngine(IEnumerable<string> jsCodeList);
	}
}
