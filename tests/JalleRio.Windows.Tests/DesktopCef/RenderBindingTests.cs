using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JalleRio.Windows.Desktop.Cef.Interfaces.Adapters;
using JalleRio.Windows.Desktop.Cef.Models.Binding;
using JalleRio.Windows.Desktop.Cef.Models.Messaging;
using JalleRio.Windows.Desktop.Cef.Utils.Adapters;
using JalleRio.Windows.Desktop.Cef.Utils.Binding;
using JalleRio.Windows.Desktop.Cef.Utils.Messaging;
using Xilium.CefGlue;
using Xunit;

namespace JalleRio.Windows.Tests.DesktopCef
{
    public class RenderBindingTests
    {
        private readonly CefV8ValueFactory factory = new CefV8ValueFactory();
        private readonly CefV8ContextAccessor accessor = new CefV8ContextAccessor();

        /// <summary>
        /// A native-side object with "sum" (adds an array of ints) and "fail" (throws).
        /// </summary>
        private class Calculator : NativeSideJsObject
        {
            private readonly Dictionary<string, Func<ICefV8Value, ICefV8Value[], CefV8HandlerExecutionResult>> methods;

            public Calculator(ICefV8ValueFactory factory, ICefV8ContextAccessor accessor) : base(factory, accessor)
            {
                this.methods = new Dictionary<string, Func<ICefV8Value, ICefV8Value[], CefV8HandlerExecutionResult>>
                {
                    ["sum"] = (obj, args) => new CefV8HandlerExecutionResult(true)
                    {
                        ReturnValue = args[0].ToNative<CefV8List<int>>(factory, accessor, 1, false).Sum().ToCefV8Value(factory)
                    },
                    ["fail"] = (obj, args) => throw new ArgumentException("bad input"),
                };
                this.AttachMethods("sum", "fail");
            }

            public CefV8Handler Handler => this.FunctionHandler;

            public override bool Execute(string name, ICefV8Value obj, ICefV8Value[] arguments, out ICefV8Value returnValue, out string exception)
            {
                return obj.HandleJsFunctionCall(name, arguments, this.methods, out returnValue, out exception);
            }
        }

        [Fact]
        public void ScriptCallReachesTheNativeMethodThroughTheHandlerProxy()
        {
            var calculator = new Calculator(this.factory, this.accessor);
            var numbers = this.factory.CreateArray(2);
            numbers.SetValue(0, this.factory.CreateInt(2));
            numbers.SetValue(1, this.factory.CreateInt(40));

            var result = calculator.Handle.GetValue("sum").ExecuteFunction(calculator.Handle, new[] { numbers });

            Assert.True(result.IsInt);
            Assert.Equal(42, result.GetIntValue());

            // Chromium calls the handler with raw values and reads the exception it reports.
            var execute = typeof(CefV8Handler).GetMethod("Execute", BindingFlags.Instance | BindingFlags.NonPublic);
            var call = new object[] { "fail", calculator.Handle.Handle, new CefV8Value[0], null, null };
            Assert.False((bool)execute.Invoke(calculator.Handler, call));
            Assert.Null(call[3]);
            Assert.Equal("[Type: System.ArgumentException] bad input", call[4]);
        }

        private class OidData : CefMessageData
        {
            public OidData(string oid) { this.Oid = oid; }

            public OidData(CefListValue arguments) : base(arguments) { }

            public string Oid { get; private set; }

            protected override void GetDataFromArguments(CefListValue arguments) => this.Oid = arguments.GetString(0);

            public override CefProcessMessage CreateCefProcessMessage()
            {
                var message = CefProcessMessage.Create(CefMessageType.RequestLorvinoData.ToString());
                message.Arguments.SetString(0, this.Oid);
                return message;
            }
        }

        private class RecordingBrowser : CefBrowser
        {
            public readonly List<CefProcessMessage> Sent = new List<CefProcessMessage>();

            public override bool SendProcessMessage(CefProcessId target, CefProcessMessage message)
            {
                Assert.Equal(CefProcessId.Browser, target);
                this.Sent.Add(message);
                return true;
            }
        }

        [Fact]
        public void MessageDataSentByTheBrowserAdapterReadsBackOnTheOtherSide()
        {
            var browser = new RecordingBrowser();
            var adapter = new CefBrowserAdapter();
            adapter.SetCefBrowser(browser);

            using (adapter.GetContext())
            {
                Assert.Same(browser.GetMainFrame().V8Context, this.accessor.GetCurrentContext().Context);
                adapter.SendMessage(new OidData("oid-7"));
            }

            adapter.SendMessage(CefMessageType.StructuredLogMessage, "first", "second");
            Assert.Throws<ArgumentException>(() => adapter.SendMessage(CefMessageType.StructuredLogMessage, 1.5));

            Assert.Equal("RequestLorvinoData", browser.Sent[0].Name);
            Assert.Equal("oid-7", new OidData(browser.Sent[0].Arguments).Oid);
            Assert.Equal("StructuredLogMessage", browser.Sent[1].Name);
            Assert.Equal("second", browser.Sent[1].Arguments.GetString(1));
            Assert.Null(CefV8Context.GetCurrentContext());
        }
    }
}
