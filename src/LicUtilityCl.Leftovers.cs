using System.Runtime.CompilerServices;
using KaizenModel;

namespace ObmeTor
{
    // Leftovers of the obfuscated original: nothing in the source says what their bodies were and
    // no job reaches them, so each stands in the smallest form that builds.
    public static partial class LicUtilityCl
    {
        private struct ConsoleCancelEventHandlerNotEnoughMemory : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<AzureResp> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct AsRCultureTypes : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct DXDSEventHandleIntPtr : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct getLastWriteTimeUtcDynamicILGenerator : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct GetExecutingAssemblyCharUnknown : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct BuildNumberCLAIMSECURITYATTRIBUTEV : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct InsufficientExecutionStackExceptionDateTimeStyles : IAsyncStateMachine
        {
            public AsyncTaskMethodBuilder<string> Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct AtNmTokenCommandLineParameters : IAsyncStateMachine
        {
            public AsyncVoidMethodBuilder Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private struct localInitMustFlush : IAsyncStateMachine
        {
            public AsyncVoidMethodBuilder Builder;
            public void MoveNext() { }
            public void SetStateMachine(IAsyncStateMachine stateMachine) => Builder.SetStateMachine(stateMachine);
        }

        private static void getPrivilegeNameStrongNameGetBlob() { }

        private static void ContextInlineSafeSerializationEventArgs() { }

        private static void getTransformNamesSectionID() { }

        private static void IterationCountTimeSpanStyles() { }

        private static void getInvariantInfoUnk() { }

        private static void JapaneseLunisolarCalendarToOffset() { }

        private static void getKeySpecIsLcid() { }

        private static void getKindSerializableAttribute() { }

        private static void LogicalGetDataTimeZoneInfo() { }

        private static void DESCKINDNONEsetSafeWaitHandle() { }

        private static void EnumFilesIClientFormatterSink() { }

        private static void CurrencyNativeNameParallelLoopState() { }

        private static void RuntimeFieldHandleStackBehaviourPop() { }

        private static void ManifestEnvelopeClosedDelegateOnly() { }

        private static void VTARRAYinnerTask() { }

        private static void TraceOperationGetEventProps() { }

        private static void ReturnValueInlineMissing() { }

        private static void TwoLetterISORegionNameEvidenceCollection() { }

        private static void MuiResourceTypeIdIntEntryFieldIdITrackingHandler() { }

        private static void CreateNodeEntryAssembly() { }

        private static string getRootCyan(string text) => text;

        private static string getEntryAssemblyCultureListValid() => string.Empty;

        private sealed partial class RequestScope
        {
            private partial struct RequestStateMachine
            {
                public void MoveNext() { }
            }
        }
    }
}
