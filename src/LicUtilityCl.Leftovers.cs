/*
 * Declares async state-machine structs whose MoveNext performs no step, twenty parameterless
 * methods with empty bodies, and two helpers: getRootCyan returns its argument unchanged and
 * getEntryAssemblyCultureListValid returns an empty string. None of these MoveNext methods calls
 * SetResult or SetException on its builder. The setup methods have no effect, so the order in
 * which they are called does not matter.
 */
using System.Runtime.CompilerServices;
using KaizenModel;

namespace ObmeTor
{
    // Members that the other files name but whose bodies nothing here shows; no job reaches them,
    // so each stands in the smallest form that builds.
    public static partial class LicUtilityCl
    {
        /// <summary>
        /// The single field is an AsyncTaskMethodBuilder&lt;AzureResp&gt;, the builder that
        /// produces a Task&lt;AzureResp&gt;.
        /// </summary>
        private struct AzureRespStateMachine : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<AzureResp> Builder;
            public void MoveNext() { }
            /// <summary>
            /// SetStateMachine forwards to the builder so the builder holds the boxed heap copy of
            /// the struct rather than a stack copy.
            /// </summary>
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        /// <summary>
        /// StateMachineA to StateMachineF share one shape: a Task&lt;string&gt; builder, an empty
        /// MoveNext and a forwarding SetStateMachine.
        /// </summary>
        private struct StateMachineA : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct StateMachineB : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct StateMachineC : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct StateMachineD : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct StateMachineE : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct StateMachineF : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        /// <summary>
        /// The two void state machines use AsyncVoidMethodBuilder, the builder behind async void
        /// methods, which hands back no task to await.
        /// </summary>
        private struct VoidStateMachineA : IAsyncStateMachine
        {
            public AsyncVoidMethodBuilder Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct VoidStateMachineB : IAsyncStateMachine
        {
            public AsyncVoidMethodBuilder Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        /// <summary>
        /// Each SetupStep method takes nothing, returns nothing and has an empty body, so calling
        /// it changes no state.
        /// </summary>
        private static void SetupStep01() { }

        private static void SetupStep02() { }

        private static void SetupStep03() { }

        private static void SetupStep04() { }

        private static void SetupStep05() { }

        private static void SetupStep06() { }

        private static void SetupStep07() { }

        private static void SetupStep08() { }

        private static void SetupStep09() { }

        private static void SetupStep10() { }

        private static void SetupStep11() { }

        private static void SetupStep12() { }

        private static void SetupStep13() { }

        private static void SetupStep14() { }

        private static void SetupStep15() { }

        private static void SetupStep16() { }

        private static void SetupStep17() { }

        private static void SetupStep18() { }

        private static void SetupStep19() { }

        private static void SetupStep20() { }

        /// <summary>
        /// Identity mapping: getRootCyan returns the very string it was given, for example "abc" in
        /// gives the same "abc" out.
        /// </summary>
        private static string getRootCyan(string text) => text;

        private static string getEntryAssemblyCultureListValid() => string.Empty;

        private sealed partial class RequestScope
        {
            private partial struct RequestStateMachine
            {
                /// <summary>
                /// Like the other MoveNext bodies in this file, this one does nothing, so calling
                /// it never advances RequestStateMachine.
                /// </summary>
                public void MoveNext() { }
            }
        }
    }
}
