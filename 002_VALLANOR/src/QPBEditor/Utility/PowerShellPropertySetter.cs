/*
 * Writes printer properties by running the Set-PrinterProperty cmdlet for each key/value pair
 * inside a PowerShell runspace on a thread-pool task. An instance gathers pairs with AddProperty
 * and sends them all in one call to SavePropertiesToPowerShellAsync, while the static
 * SavePropertyToPowerShellAsync sends a single pair. Both end in the same core method, whose task
 * result reports whether the error stream stayed empty.
 */
using System.Threading.Tasks;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.Generic;


namespace QPBEditor.Utility
{
    sealed class PowerShellPropertySetter
    {
        List<KeyValuePair<string, string>> _values;

        public PowerShellPropertySetter()
        {
            _values = new List<KeyValuePair<string, string>>();
        }

        // 카드설정에서 엔트로피를 비우는 경우가 발생함. 비어있어도 비워준다.
        public void AddProperty(string key, string value)
        {
            // Pairs keep their insertion order and a repeated key is not merged, so that property
            // is set once per entry and the later write is the one that remains.
            _values.Add(new KeyValuePair<string, string>(key, value));
        }
        
        public Task<bool> SavePropertiesToPowerShellAsync(string printerName)
        {
            // 리스트가 비어있다면 잡이 종료된 task 생성하여 리턴
            if (_values.Count == 0)
            {
                // With nothing to send, an already completed task holding true is returned and no
                // runspace is opened.
                return Task.FromResult(true);
            }
            else
            {
                return SavePropertiesToPowerShellAsyncCore(printerName, _values);
            }
        }

        // 카드설정에서 엔트로피를 비우는 경우가 발생함. 비어있어도 비워준다.
        public static Task<bool> SavePropertyToPowerShellAsync(string printerName, string key, string value)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>(key, value));

            return SavePropertiesToPowerShellAsyncCore(printerName, list);
        }


        private static Task<bool> SavePropertiesToPowerShellAsyncCore(string printerName, List<KeyValuePair<string, string>> list)
        {
            // Task.Run keeps the blocking Open and Invoke off the caller's thread; an exception
            // from either faults the returned task instead of producing false.
            return Task.Run(() =>
            {
                using (var pool = RunspaceFactory.CreateRunspacePool())
                {
                    pool.Open();

                    using (PowerShell powershell = PowerShell.Create())
                    {
                        powershell.RunspacePool = pool;
                        foreach (var value in list)
                        {
                            powershell.AddCommand("Set-PrinterProperty")
                                .AddParameter("PrinterName", printerName)
                                .AddParameter("PropertyName", value.Key)
                                .AddParameter("Value", value.Value);
                            // AddStatement ends the current statement, so the next
                            // Set-PrinterProperty runs as a separate command instead of receiving
                            // this one's output through the pipeline.
                            powershell.AddStatement();
                        }
                        // The task returns true only when Invoke does not throw and the commands
                        // wrote nothing to the error stream.
                        powershell.Invoke();
                        return powershell.Streams.Error.Count == 0;
                    }
                }
            });
        }
    }
}
