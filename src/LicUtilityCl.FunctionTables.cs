/*
 * Collects small static helpers for the licensing code and stores their addresses as raw function
 * pointers in nint tables, so callers reach builder setup, file and path work and delay math
 * through an index rather than by name. Each async builder group follows the same sequence: create
 * the builder, start the matching state machine on it by ref, then read its Task.
 * RequestStateMachine awaits an HTTP response, reads its body as JSON into an AzureResp and
 * completes its task with ResponseResult. Its work is split into step methods that share the
 * machine's locals through ref parameters and report which step follows through nextStep,
 * leaveStep and resumeStep. A table is null until its Initialize method runs; RequestScope and
 * DelayFunctions<T> fill theirs in static constructors.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using KaizenModel;

namespace ObmeTor
{
    public static partial class LicUtilityCl
    {
        /// <summary>
        /// Start runs the machine's MoveNext synchronously up to its first incomplete await, so the
        /// builder passed here by ref must be the same struct later given to GetAzureRespTask, or
        /// the task read there will never complete.
        /// </summary>
        private static void StartAzureRespMachine(ref AsyncTaskMethodBuilder<AzureResp> builder, ref LicUtilityCl.AzureRespStateMachine stateMachine)
                => builder.Start<LicUtilityCl.AzureRespStateMachine>(ref stateMachine);

        /// <summary>
        /// The task read here completes when the machine calls SetResult or SetException on this
        /// same builder instance.
        /// </summary>
        private static Task<AzureResp> GetAzureRespTask(ref AsyncTaskMethodBuilder<AzureResp> builder)
                => builder.Task;

        /// <summary>
        /// Groups A to F repeat one pattern for six string-returning machines: Create, then Start
        /// with the matching StateMachine struct, then Task; the builder is a struct, so every step
        /// takes it by ref to keep working on one instance.
        /// </summary>
        private static AsyncTaskMethodBuilder<string> CreateBuilderA()
            => AsyncTaskMethodBuilder<string>.Create();

        private static void StartMachineA(ref AsyncTaskMethodBuilder<string> builder, ref LicUtilityCl.StateMachineA stateMachine)
            => builder.Start<LicUtilityCl.StateMachineA>(ref stateMachine);

        private static Task<string> GetTaskA(ref AsyncTaskMethodBuilder<string> builder)
            => builder.Task;

        private static AsyncTaskMethodBuilder<string> CreateBuilderB()
            => AsyncTaskMethodBuilder<string>.Create();

        /// <summary>
        /// Same start step as A, typed to StateMachineB; the generic argument must match the
        /// machine's type exactly.
        /// </summary>
        private static void StartMachineB(ref AsyncTaskMethodBuilder<string> builder, ref LicUtilityCl.StateMachineB stateMachine)
        {
            builder.Start<LicUtilityCl.StateMachineB>(ref stateMachine);
        }

        private static Task<string> GetTaskB(ref AsyncTaskMethodBuilder<string> builder)
        {
            return builder.Task;
        }

        private static AsyncTaskMethodBuilder<string> CreateBuilderC()
        {
            return AsyncTaskMethodBuilder<string>.Create();
        }

        private static void StartMachineC(ref AsyncTaskMethodBuilder<string> builder, ref LicUtilityCl.StateMachineC stateMachine)
        {
            builder.Start<LicUtilityCl.StateMachineC>(ref stateMachine);
        }

        private static Task<string> GetTaskC(ref AsyncTaskMethodBuilder<string> builder)
        {
            return builder.Task;
        }

        private static AsyncTaskMethodBuilder<string> CreateBuilderD()
        {
            return AsyncTaskMethodBuilder<string>.Create();
        }

        private static void StartMachineD(ref AsyncTaskMethodBuilder<string> builder, ref LicUtilityCl.StateMachineD stateMachine)
        {
            builder.Start<LicUtilityCl.StateMachineD>(ref stateMachine);
        }

        private static Task<string> GetTaskD(ref AsyncTaskMethodBuilder<string> builder)
        {
            return builder.Task;
        }

        private static AsyncTaskMethodBuilder<string> CreateBuilderE()
        {
            return AsyncTaskMethodBuilder<string>.Create();
        }

        private static void StartMachineE(ref AsyncTaskMethodBuilder<string> builder, ref LicUtilityCl.StateMachineE stateMachine)
        {
            builder.Start<LicUtilityCl.StateMachineE>(ref stateMachine);
        }

        private static Task<string> GetTaskE(ref AsyncTaskMethodBuilder<string> builder)
        {
            return builder.Task;
        }

        private static AsyncTaskMethodBuilder<string> CreateBuilderF()
        {
            return AsyncTaskMethodBuilder<string>.Create();
        }

        private static void StartMachineF(ref AsyncTaskMethodBuilder<string> builder, ref LicUtilityCl.StateMachineF stateMachine)
        {
            builder.Start<LicUtilityCl.StateMachineF>(ref stateMachine);
        }

        private static Task<string> GetTaskF(ref AsyncTaskMethodBuilder<string> builder)
        {
            return builder.Task;
        }

        /// <summary>
        /// Slot 0 of FileOperationTable; maps a special folder to its path for the current user and
        /// platform.
        /// </summary>
        private static string GetFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }

        /// <summary>
        /// Path.Combine returns path2 alone when path2 is rooted; otherwise ("data", "lic.txt")
        /// gives "data", the platform separator, then "lic.txt".
        /// </summary>
        private static string CombinePath(string path, string path2)
        {
            return Path.Combine(path, path2);
        }

        /// <summary>
        /// Also creates any missing parent directories, and returns the existing directory without
        /// error when it is already there.
        /// </summary>
        private static DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        /// <summary>
        /// String + treats null as empty, so Concat(null, "x") gives "x" rather than throwing.
        /// </summary>
        private static string Concat(string first, string second)
        {
            return first + second;
        }

        /// <summary>
        /// Raw addresses in the order set by InitializeFileOperationTable; a caller must cast each
        /// slot back to exactly the signature listed there before calling it.
        /// </summary>
        private static nint[] FileOperationTable;

        private unsafe static void InitializeFileOperationTable()
        {
            // Slots: 0 folder lookup, 1 path combine, 2 directory creation, 3 concatenation. Slots
            // 1 and 3 share the signature (string, string) to string, so a wrong index still
            // compiles and silently runs the other operation.
            FileOperationTable = new nint[]
            {
                (nint)(delegate*<Environment.SpecialFolder, string>)(&GetFolderPath),
                (nint)(delegate*<string, string, string>)(&CombinePath),
                (nint)(delegate*<string, DirectoryInfo>)(&CreateDirectory),
                (nint)(delegate*<string, string, string>)(&Concat)
            };
        }

        /// <summary>
        /// Forwards the text to getRootCyan and returns its result unchanged.
        /// </summary>
        private static string TransformText(string text)
        {
            return getRootCyan(text);
        }

        /// <summary>
        /// File.Exists returns false instead of throwing for null, empty or inaccessible paths, so
        /// false does not prove the file is absent.
        /// </summary>
        private static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Throws FileNotFoundException when the file is missing; the encoding is detected from a
        /// byte order mark, defaulting to UTF-8.
        /// </summary>
        private static string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        private static string TrimText(string text)
        {
            return text.Trim();
        }

        /// <summary>
        /// int.TryParse writes value on every call: "12" gives true and 12, "12a" gives false and
        /// 0, so the caller's previous value is lost on failure. Parsing uses the current culture.
        /// </summary>
        private static bool TryParseInt(string text, ref int value)
        {
            return int.TryParse(text, out value);
        }

        /// <summary>
        /// Formats with the current culture; value is only read, never changed.
        /// </summary>
        private static string IntToText(ref int value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Creates the file or overwrites it entirely; the containing directory must already exist,
        /// which CreateDirectory above can provide.
        /// </summary>
        private static void WriteAllText(string path, string contents)
        {
            File.WriteAllText(path, contents);
        }

        /// <summary>
        /// Void builders expose no Task, so callers cannot await VoidStateMachineA or B; an
        /// exception they raise goes to the synchronization context rather than back to a caller.
        /// </summary>
        private static AsyncVoidMethodBuilder CreateVoidBuilderA()
        {
            return AsyncVoidMethodBuilder.Create();
        }

        private static void StartVoidMachineA(ref AsyncVoidMethodBuilder builder, ref LicUtilityCl.VoidStateMachineA stateMachine)
        {
            builder.Start<LicUtilityCl.VoidStateMachineA>(ref stateMachine);
        }

        private static AsyncVoidMethodBuilder CreateVoidBuilderB()
        {
            return AsyncVoidMethodBuilder.Create();
        }

        private static void StartVoidMachineB(ref AsyncVoidMethodBuilder builder, ref LicUtilityCl.VoidStateMachineB stateMachine)
        {
            builder.Start<LicUtilityCl.VoidStateMachineB>(ref stateMachine);
        }

        /// <summary>
        /// Each InvokeSetupNN forwards to the SetupStepNN of the same number and adds nothing.
        /// </summary>
        private static void InvokeSetup01()
        {
            SetupStep01();
        }

        private static void InvokeSetup02()
        {
            SetupStep02();
        }

        private static void InvokeSetup03()
        {
            SetupStep03();
        }

        /// <summary>
        /// Must run before anything reads FileOperationTable, which stays null until then.
        /// </summary>
        private static void InitializeFileOperations()
        {
            InitializeFileOperationTable();
        }

        private static void InvokeSetup04() => SetupStep04();

        private static void InvokeSetup05() => SetupStep05();

        private static void InvokeSetup06() => SetupStep06();

        private static void InvokeSetup07() => SetupStep07();

        private static void InvokeSetup08() => SetupStep08();

        private static void InvokeSetup09() => SetupStep09();

        private static void InvokeSetup10() => SetupStep10();

        private static void InvokeSetup11() => SetupStep11();

        private static void InvokeSetup12() => SetupStep12();

        private static void InvokeSetup13() => SetupStep13();

        private static void InvokeSetup14() => SetupStep14();

        private static void InvokeSetup15() => SetupStep15();

        private static void InvokeSetup16() => SetupStep16();

        private static void InvokeSetup17() => SetupStep17();

        private static void InvokeSetup18() => SetupStep18();

        private static void InvokeSetup19() => SetupStep19();

        private static void InvokeSetup20() => SetupStep20();

        /// <summary>
        /// Pass-through readers for the licensing identifiers, the machine information and the
        /// culture list.
        /// </summary>
        private static string ReadUniqueId() => GetUniqueIdForLicensing();

        private static string ReadUniqueIdUninc() => GetUniqueIdForLicensingUninc();

        private static string ReadMachineInfo() => GetMachineInfo();

        private static string ReadEntryAssemblyCultureListValid() => getEntryAssemblyCultureListValid();

        /// <summary>
        /// Calls ToString on the MagicString passed by ref.
        /// </summary>
        private static string MagicStringText(ref MagicString value) => value.ToString();

        /// <summary>
        /// Ignores all four parameters and returns a reference to LicenseValidUptoFromServer
        /// itself, so an assignment through the result changes the shared field, and a null value
        /// means no date is stored.
        /// </summary>
        private static ref DateTime? GetLicenseValidUptoReference(object owner, nint handle, object[] arguments, int[] indexes)
        {
            return ref LicenseValidUptoFromServer;
        }

        [Serializable]
        private sealed partial class DelayFunctions
        {
            /// <summary>
            /// Shared instance slot; CreateInstance in FactoryTable slot 0 is how this class builds
            /// a new DelayFunctions.
            /// </summary>
            public static readonly DelayFunctions Instance;

            /// <summary>
            /// Each provider maps an int to a TimeSpan; both are public and settable from outside
            /// this class.
            /// </summary>
            public static Func<int, TimeSpan> FirstDelayProvider;

            public static Func<int, TimeSpan> SecondDelayProvider;

            /// <summary>
            /// Each table is null until its Initialize method runs.
            /// </summary>
            private static nint[] FactoryTable;

            private static nint[] HandlerTable;

            private static nint[] MathTable;

            private static nint[] AlternateMathTable;

            private static DelayFunctions CreateInstance()
            {
                return new DelayFunctions();
            }

            private unsafe static void InitializeFactoryTable()
            {
                DelayFunctions.FactoryTable = new nint[]
                {
                    (nint)(delegate*<DelayFunctions>)(&CreateInstance)
                };
            }

            private unsafe static void InitializeHandlerTable()
            {
                HandlerTable = new nint[]
                {
                    (nint)(delegate* <object, void>)(&RunBaseConstructor)
                };
            }

            /// <summary>
            /// The base-constructor slot: object's constructor has nothing to run.
            /// </summary>
            private static void RunBaseConstructor(object instance)
            {
            }

            /// <summary>
            /// Math.Pow; Power(2, 3) gives 8, and Seconds(8) then gives a TimeSpan of eight
            /// seconds, so base 2 with inputs 1, 2 and 3 yields 2, 4 and 8 seconds.
            /// </summary>
            private static double Power(double a, double b)
            {
                return System.Math.Pow(a, b);
            }

            /// <summary>
            /// TimeSpan.FromSeconds throws OverflowException past TimeSpan's range, about 9.2e11
            /// seconds; Power(2, 40), about 1.1e12, already exceeds it. A NaN input throws
            /// ArgumentException.
            /// </summary>
            private static TimeSpan Seconds(double seconds)
            {
                return TimeSpan.FromSeconds(seconds);
            }

            /// <summary>
            /// Slot 0 is Power and slot 1 is Seconds; callers index by position, so reordering the
            /// array breaks them.
            /// </summary>
            private unsafe static void InitializeMathTable()
            {
                DelayFunctions.MathTable = new nint[]
                {
                    (nint)(delegate*<double, double, double>)(&Power),
                    (nint)(delegate*<double, TimeSpan>)(&Seconds)
                };
            }

            /// <summary>
            /// Same layout as MathTable, and its two methods compute the same results, so either
            /// table gives identical values.
            /// </summary>
            private unsafe static void InitializeAlternateMathTable()
            {
                DelayFunctions.AlternateMathTable = new nint[]
                {
                    (nint)(delegate*<double, double, double>)(&AlternatePower),
                    (nint)(delegate*<double, TimeSpan>)(&AlternateSeconds)
                };
            }

            private static double AlternatePower(double a, double b)
            {
                return System.Math.Pow(a, b);
            }

            private static TimeSpan AlternateSeconds(double seconds)
            {
                return TimeSpan.FromSeconds(seconds);
            }
        }

        [Serializable]
        private sealed partial class DelayFunctions<T>
        {
            /// <summary>
            /// Runs once for each closed type T, so DelayFunctions&lt;int&gt; and
            /// DelayFunctions&lt;string&gt; each get their own FunctionTable, Instance and
            /// DelayProvider; the table is filled before Instance is created, so it already exists
            /// once Instance is set.
            /// </summary>
            static DelayFunctions()
            {
                DelayFunctions<T>.InitializeFunctionTable();
                DelayFunctions<T>.Instance = new DelayFunctions<T>();
            }

            public static readonly DelayFunctions<T> Instance;

            /// <summary>
            /// One provider per closed type T, not shared with the non-generic DelayFunctions.
            /// </summary>
            public static Func<int, TimeSpan> DelayProvider;

            private static nint[] FunctionTable;

            /// <summary>
            /// Fills FunctionTable in MathTable's layout: index 0 power, index 1 seconds.
            /// </summary>
            private unsafe static void InitializeFunctionTable()
            {
                DelayFunctions<T>.FunctionTable = new nint[]
                {
                    (nint)(delegate*<double, double, double>)(&Power),
                    (nint)(delegate*<double, TimeSpan>)(&Seconds)
                };
            }

            private static double Power(double a, double b)
            {
                return System.Math.Pow(a, b);
            }

            private static TimeSpan Seconds(double seconds)
            {
                return TimeSpan.FromSeconds(seconds);
            }
        }

        private sealed partial class RequestScope
        {
            /// <summary>
            /// Runs once before RequestScope is first used, so both tables are non-null whenever
            /// its members run.
            /// </summary>
            static RequestScope()
            {
                RequestScope.InitializeSecondaryTable();
                RequestScope.InitializeHandlerTable();
            }

            private unsafe static void InitializeHandlerTable()
            {
                RequestScope.HandlerTable = new nint[]
                {
                    (nint)(delegate* <object, void>)(&RunBaseConstructor)
                };
            }

            /// <summary>
            /// The base-constructor slot: object's constructor has nothing to run.
            /// </summary>
            private static void RunBaseConstructor(object instance)
            {
            }

            private static nint[] HandlerTable;

            /// <summary>
            /// Static template of the request machine, shared by all RequestScope instances.
            /// </summary>
            private static RequestStateMachine TemplateMachine;

            /// <summary>
            /// SecondaryTable slot 0.
            /// </summary>
            private static AsyncTaskMethodBuilder<string> CreateBuilder()
                => AsyncTaskMethodBuilder<string>.Create();

            private static void StartMachine(ref AsyncTaskMethodBuilder<string> builder, ref RequestStateMachine stateMachine)
                => builder.Start<RequestStateMachine>(ref stateMachine);

            private static Task<string> GetTask(ref AsyncTaskMethodBuilder<string> builder)
                => builder.Task;

            /// <summary>
            /// Per-request argument fields read by the state machine through its Scope field.
            /// </summary>
            public string FirstArgument;

            public string SecondArgument;

            public string ThirdArgument;

            private static nint[] SecondaryTable;

            /// <summary>
            /// Slot order 0 create, 1 start, 2 task matches the order an async entry point must
            /// follow: the builder must exist before Start, and the Task read afterwards is the one
            /// the machine completes.
            /// </summary>
            private unsafe static void InitializeSecondaryTable()
            {
                RequestScope.SecondaryTable = new nint[]
                {
                    (nint)(delegate*<AsyncTaskMethodBuilder<string>>)(&CreateBuilder),
                    (nint)(delegate*<ref AsyncTaskMethodBuilder<string>, ref RequestStateMachine, void>)(&StartMachine),
                    (nint)(delegate*<ref AsyncTaskMethodBuilder<string>, Task<string>>)(&GetTask)
                };
            }

            [StructLayout(LayoutKind.Auto)]
            private partial struct RequestStateMachine : IAsyncStateMachine
            {
                /// <summary>
                /// Values set by the steps: -1 while running, 0 while awaiting the HTTP response, 1
                /// while awaiting the JSON read, -2 once finished.
                /// </summary>
                public int State;
                public AsyncTaskMethodBuilder<string> Builder;
                public RequestScope Scope;
                /// <summary>
                /// Only read here by CheckClient's null test.
                /// </summary>
                private HttpClient Client;
                /// <summary>
                /// Each awaiter is parked in a field across a suspension and cleared right after it
                /// is taken back, so the finished machine does not keep the completed task
                /// reachable.
                /// </summary>
                private TaskAwaiter<HttpResponseMessage> ResponseAwaiter;
                private TaskAwaiter<AzureResp> ResultAwaiter;
                /// <summary>
                /// Step handlers indexed by the numbers the steps write to nextStep, leaveStep and
                /// resumeStep.
                /// </summary>
                private static nint[] StepTable;

                /// <summary>
                /// Required by IAsyncStateMachine; the builder uses it to link the boxed copy of
                /// this struct when the first await suspends.
                /// </summary>
                public void SetStateMachine(IAsyncStateMachine stateMachine)
                {
                    Builder.SetStateMachine(stateMachine);
                }

                /// <summary>
                /// Starts deserializing the body as AzureResp; nextStep is 15 when that read
                /// already finished (1 * 2 + 13) and 13 when it must be awaited (0 * 2 + 13).
                /// </summary>
                private static void BeginReadResponse(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught, ref int state, ref RequestScope scope, 
                        ref object boxed, ref StringContent content, ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response, 
                        ref CancellationToken token, ref TaskAwaiter<AzureResp> resultAwaiter, ref string result, ref Exception error, 
                        ref RequestStateMachine machine)
                {
                    HttpContent responseContent = response.Content;
                    // The default token never signals, so the JSON read cannot be cancelled here.
                    token = default(CancellationToken);
                    resultAwaiter = HttpContentJsonExtensions.ReadFromJsonAsync<AzureResp>(responseContent, token).GetAwaiter();
                    int completed = (resultAwaiter.IsCompleted ? 1 : 0);
                    int step = completed * 2 + 13;
                    nextStep = step;
                }

                /// <summary>
                /// Tracing the formula: state -1 gives (1 - 1) * -1 * 2 + 18 = 18, while state 0 or
                /// 1 gives (0 - 1) * -1 * 2 + 18 = 20, so a fresh run and a resumed run start at
                /// different steps.
                /// </summary>
                private static void SelectEntryStep(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught,
                        ref int state, ref RequestScope scope, ref object boxed, ref StringContent content, 
                        ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response, ref CancellationToken token, 
                        ref TaskAwaiter<AzureResp> resultAwaiter, ref string result, ref Exception error, 
                        ref RequestStateMachine machine)
                {
                    int step = (((state < 0 ? 1 : 0) + -1) *  -1
                        * 2
                       + 18);
                    nextStep = step;
                }

                /// <summary>
                /// Resumes after the HTTP await. GetResult rethrows any send failure. A status of
                /// 200 to 299 gives nextStep 0 * 4 + 12 = 12; any other status gives 1 * 4 + 12 =
                /// 16.
                /// </summary>
                private static void CompleteSend(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught,
                        ref int state, ref RequestScope scope, ref object boxed, ref StringContent content, 
                        ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response, ref CancellationToken token, 
                        ref TaskAwaiter<AzureResp> resultAwaiter, ref string result, ref Exception error, 
                        ref RequestStateMachine machine)
                {
                    responseAwaiter = machine.ResponseAwaiter;
                    // Cleared before GetResult so the field holds no task even if GetResult
                    // throws.
                    machine.ResponseAwaiter = default(TaskAwaiter<HttpResponseMessage>);
                    state = -1;
                    machine.State = -1;
                    response = responseAwaiter.GetResult();
                    int failed; if (response.IsSuccessStatusCode) failed = 0; else { failed = 1; }
                    int step = failed * 4 + 12;
                    nextStep = step;
                }

                /// <summary>
                /// Links the boxed machine to the builder and sets leaveStep to 0.
                /// </summary>
                private static void AttachStateMachine(ref int nextStep, ref int leaveStep, ref int resumeStep,
                        ref RequestStateMachine machine, IAsyncStateMachine stateMachine)
                {
                    machine.Builder.SetStateMachine(stateMachine);
                    leaveStep = 0;
                }

                /// <summary>
                /// Exits through step 24 without completing the builder's task.
                /// </summary>
                private static void LeaveToEnd(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught, ref int state,
                        ref RequestScope scope, ref object boxed, ref StringContent content, 
                        ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response, ref CancellationToken token, 
                        ref TaskAwaiter<AzureResp> resultAwaiter, ref string result, ref Exception error, 
                        ref RequestStateMachine machine)
                {
                    leaveStep = 24;
                }

                /// <summary>
                /// State becomes -2 before SetResult, so a continuation that runs inline from
                /// SetResult already sees the machine as finished; exits through step 24.
                /// </summary>
                private static void SetResultStep(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught, ref int state,
                        ref RequestScope scope, ref object boxed, ref StringContent content, 
                        ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response, ref CancellationToken token, 
                        ref TaskAwaiter<AzureResp> resultAwaiter, ref string result, ref Exception error, 
                        ref RequestStateMachine machine)
                {
                    machine.State = -2;
                    machine.Builder.SetResult(result);
                    leaveStep = 24;
                }

                /// <summary>
                /// Faults the returned task with the caught exception and marks the machine
                /// finished; leaveStep 28 and resumeStep 23 are the same pair the await steps use.
                /// </summary>
                private static void SetExceptionStep(ref int nextStep, ref int leaveStep, ref int resumeStep,
                        Exception caught, ref int state, ref RequestScope scope, ref object boxed,
                        ref StringContent content, ref TaskAwaiter<HttpResponseMessage> responseAwaiter, 
                        ref HttpResponseMessage response, ref CancellationToken token, ref TaskAwaiter<AzureResp> resultAwaiter, 
                        ref string result, ref Exception error, ref RequestStateMachine machine)
                {
                    error = caught;
                    machine.State = -2;
                    machine.Builder.SetException(error);
                    leaveStep = 28;
                    resumeStep = 23;
                }

                /// <summary>
                /// State and the awaiter field are set before AwaitUnsafeOnCompleted because the
                /// continuation may run on another thread at once and will read both to resume.
                /// Leaves through step 28, resuming at 23.
                /// </summary>
                private static void AwaitSend(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught,
                        ref int state, ref RequestScope scope, ref object boxed, 
                        ref StringContent content, ref TaskAwaiter<HttpResponseMessage> responseAwaiter, 
                        ref HttpResponseMessage response, ref CancellationToken token, ref TaskAwaiter<AzureResp> resultAwaiter,
                        ref string result, ref Exception error, ref RequestStateMachine machine)
                {
                    state = 0;
                    machine.State = 0;
                    machine.ResponseAwaiter = responseAwaiter;
                    machine.Builder.AwaitUnsafeOnCompleted<TaskAwaiter<HttpResponseMessage>
                                , RequestStateMachine>(ref responseAwaiter, ref machine);
                    leaveStep = 28;
                    resumeStep = 23;
                }

                /// <summary>
                /// Same handoff as AwaitSend for the JSON read, using state 1 and ResultAwaiter, so
                /// a resumed run can tell which awaiter to fetch.
                /// </summary>
                private static void AwaitRead(ref int nextStep, ref int leaveStep, ref int resumeStep,
                        Exception caught, ref int state, ref RequestScope scope, ref object boxed, ref StringContent content,
                        ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response, ref CancellationToken token, 
                        ref TaskAwaiter<AzureResp> resultAwaiter, ref string result, ref Exception error, ref RequestStateMachine machine)
                {
                    state = 1;
                    machine.State = 1;
                    machine.ResultAwaiter = resultAwaiter;
                    machine.Builder.AwaitUnsafeOnCompleted<TaskAwaiter<AzureResp>, RequestStateMachine>(ref resultAwaiter, ref machine);
                    leaveStep = 28;
                    resumeStep = 23;
                }

                /// <summary>
                /// State 1 (a JSON read is pending) gives 1 * 8 + 6 = 14; any other state gives 6.
                /// </summary>
                private static void SelectResumeStep(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught,
                        ref int state, ref RequestScope scope, ref object boxed, ref StringContent content,
                        ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response, ref CancellationToken token, 
                        ref TaskAwaiter<AzureResp> resultAwaiter, ref string result, ref Exception error, 
                        ref RequestStateMachine machine)
                {
                    int reading;
                    if (state == 1) reading = 1; else { reading = 0; }
                    int step = (reading * 8 + 6);
                    nextStep = step;
                }

                /// <summary>
                /// Unconditionally sends control to step 4.
                /// </summary>
                private static void GoToStart(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught,
                        ref int state, ref RequestScope scope, ref object boxed, 
                        ref StringContent content, ref TaskAwaiter<HttpResponseMessage> responseAwaiter, 
                        ref HttpResponseMessage response, ref CancellationToken token, ref TaskAwaiter<AzureResp> resultAwaiter,
                        ref string result, ref Exception error, ref RequestStateMachine machine)
                {
                    int step = 4;
                    nextStep = step;
                }

                /// <summary>
                /// Takes back the parked read awaiter, marks the machine running again, then
                /// extracts ResponseResult; GetResult rethrows any failure of the JSON read. Leaves
                /// through step 28 with resumeStep 22, not 23.
                /// </summary>
                private static void CompleteRead(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught,
                        ref int state, ref RequestScope scope, ref object boxed, ref StringContent content,
                        ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response,
                        ref CancellationToken token, ref TaskAwaiter<AzureResp> resultAwaiter, 
                        ref string result, ref Exception error,
                        ref RequestStateMachine machine)
                {
                    resultAwaiter = machine.ResultAwaiter;
                    machine.ResultAwaiter = default(TaskAwaiter<AzureResp>);
                    state = -1;
                    machine.State = -1;
                    result = resultAwaiter.GetResult().ResponseResult;
                    leaveStep = 28;
                    resumeStep = 22;
                }

                /// <summary>
                /// A non-null Client gives 0 * 1 + 19 = 19; a null Client gives 20.
                /// </summary>
                private static void CheckClient(ref int nextStep, ref int leaveStep, ref int resumeStep,
                        Exception caught, ref int state, ref RequestScope scope, ref object boxed,
                        ref StringContent content, ref TaskAwaiter<HttpResponseMessage> responseAwaiter, 
                        ref HttpResponseMessage response, ref CancellationToken token, ref TaskAwaiter<AzureResp> resultAwaiter,
                        ref string result, ref Exception error, ref RequestStateMachine machine)
                {
                    int missing;
                    if (machine.Client != null) missing = 0; else { missing = 1; }
                    int step = (missing * 1 + 19);
                    nextStep = step;
                }

                /// <summary>
                /// Reads ResponseResult from the local awaiter without touching State or the
                /// awaiter field, then leaves like CompleteRead through 28 with resumeStep 22.
                /// </summary>
                private static void ReadResultDirect(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught,
                        ref int state, ref RequestScope scope, ref object boxed, ref StringContent content,
                        ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response, ref CancellationToken token, 
                        ref TaskAwaiter<AzureResp> resultAwaiter, ref string result, ref Exception error, ref RequestStateMachine machine)
                {
                    result = resultAwaiter.GetResult().ResponseResult;
                    leaveStep = 28;
                    resumeStep = 22;
                }

                /// <summary>
                /// State 0 (the HTTP response is pending) gives 1 * 5 + 5 = 10; any other state
                /// gives 5.
                /// </summary>
                private static void CheckResumeState(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught,
                        ref int state, ref RequestScope scope, ref object boxed, ref StringContent content,
                        ref TaskAwaiter<HttpResponseMessage> responseAwaiter, ref HttpResponseMessage response, ref CancellationToken token, 
                        ref TaskAwaiter<AzureResp> resultAwaiter, ref string result, ref Exception error, ref RequestStateMachine machine)
                {
                    int sending;
                    if (state != 0) sending = 0; else { sending = 1; }
                    int step = (sending * 5 + 5);
                    nextStep = step;
                }

                /// <summary>
                /// The unsigned cast turns -1 and -2 into large values, so state 0 or 1 gives (0 -
                /// 1) * -1 * 1 + 2 = 3, and every other state gives 2.
                /// </summary>
                private static void CheckAwaitingState(ref int nextStep, ref int leaveStep, ref int resumeStep, Exception caught,
                        ref int state, ref RequestScope scope, ref object boxed, 
                        ref StringContent content, ref TaskAwaiter<HttpResponseMessage> responseAwaiter, 
                        ref HttpResponseMessage response, ref CancellationToken token, ref TaskAwaiter<AzureResp> resultAwaiter,
                        ref string result, ref Exception error, ref RequestStateMachine machine)
                {
                    int step = ((((uint)state > 1u ? 1 : 0) + -1)
                        *  -1
                        * 1
                        + 2);
                    nextStep = step;
                }
            }
        }
    }
}
