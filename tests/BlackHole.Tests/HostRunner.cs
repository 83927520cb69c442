using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

// Runs the game as the README starts it (the host, in a child process): commands in, screen out.
public static class HostRunner
{
    public class Result
    {
        public string Out;
        public string Err;
        public bool Exited;
    }

    public static string NewDataFolder()
    {
        // A new temp folder on every call, so runs share saved state only when given the same
        // folder.
        return Directory.CreateTempSubdirectory("blackhole").FullName;
    }

    // Each line of commands is typed in turn; the input closes after the last one.
    public static Result Run(string commands, int seed = 1, string data = null)
    {
        data = data ?? NewDataFolder();
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "BlackHoleHost.dll"));
        info.ArgumentList.Add("--seed");
        info.ArgumentList.Add(seed.ToString());
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(data);
        using (var process = Process.Start(info))
        {
            // Both streams are read before any input is written, so a full output pipe cannot
            // stall the child while input is pending.
            Task<string> output = process.StandardOutput.ReadToEndAsync();
            Task<string> errors = process.StandardError.ReadToEndAsync();
            try
            {
                // Only "\n" separates commands. The trailing newline ends the last one.
                process.StandardInput.Write(commands.Replace("\r", "") + "\n");
                process.StandardInput.Close();
            }
            catch (IOException)
            {
                // The game ended before reading all its input.
            }
            // Three minutes at most. A hung game is killed along with its children, and Exited
            // reports false.
            bool exited = process.WaitForExit(180000);
            if (!exited)
            {
                process.Kill(true);
            }
            // .Result waits for the streams to close, which the exit or the kill ensures.
            return new Result { Out = output.Result, Err = errors.Result, Exited = exited };
        }
    }
}
