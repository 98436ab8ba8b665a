/*
 * Builds a V8 script engine, runs each supplied script in sequence, and returns the engine's
 * global script object so callers can invoke script functions dynamically. If any script throws,
 * the engine is disposed and null is returned instead. A console host object is attached only in
 * builds that define V8LOG.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.ClearScript.V8;
using JalleRio.Windows.PdomIntegration.Interfaces;

namespace JalleRio.Windows.PdomIntegration
{
    public class ClearScriptJsExecutor : IJsExecutor
    {
        private V8ScriptEngine engine;

        public object SetupEngine(IEnumerable<string> jsCodeList)
        {
            try
            {
                engine = new V8ScriptEngine();
                AttachConsoleLog();
                foreach (var js in jsCodeList)
                    engine.Execute(js);
                return engine.Script;
            }
            catch (Exception)
            {
                Dispose();
                return null;
            }
        }

        /// <summary>
        /// Calls to this method are removed at compile time unless V8LOG is defined, so otherwise
        /// no console host object is added before the scripts run.
        /// </summary>
        [Conditional("V8LOG")]
        private void AttachConsoleLog() { engine.AddHostObject("console", new ClearScriptLogger()); }

        public void Dispose()
        {
            engine?.Dispose();
        }
    }
}
