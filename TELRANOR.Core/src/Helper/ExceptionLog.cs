/*
 * Records exceptions and trace messages, prefixing each with the managed thread id and the local
 * time. The Exception overload walks the exception's stack frames and builds a message from class,
 * method, line and column. It saves that message through CommonDataService under the member's
 * security key, with the tag "mobileapp" and the function name the caller passed in. The string
 * overload writes to Trace using the calling method's name instead. Both overloads run names
 * through ExtractBracketed, which reduces a name containing angle brackets to the text inside
 * them.
 */
using System;   
using System.Diagnostics;   
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.Core.Helper
{
    public static class ExceptionLog
    {
        public static void SaveErrorLog(this Exception e, Member member,string functionName)
        {
            
                // Any exception raised while tracing, such as a null member, is caught and printed
                // to the console and is not rethrown to the caller.
                try
                {
                    MethodBase targetSite = e.TargetSite;
                    // funName is the method that threw, and it stays the same for every frame in
                    // the loop; only the class name and the position change from frame to frame.
                    string  funName = (targetSite == null) ? "" : targetSite.Name;
                   funName = ExtractBracketed(funName); 
                   
                    StackTrace st = new StackTrace(e, true);

                    for (int i = 0; i < 3; i++)
                    {
                        StackFrame frame = st.GetFrame(i);
                        int line = frame.GetFileLineNumber();
                        int col = frame.GetFileColumnNumber();
                        string  cName = ExtractBracketed(frame.GetMethod().ReflectedType.FullName);
                        string msg = ThreadAndDateInfo + "Exception: " + cName + "." + funName + ", Ln " + line + " Col " + col + ": "+ e.Message;
                       
                        
                        
                        var service = new CommonDataService();
                        service.SaveErrorLog(member.SecurityKey, msg, "mobileapp",functionName);


                        if (line + col > 0)
                        {
                           
                            break;
                        }
                    }
                }
                catch (Exception ee)
                {
                    Console.WriteLine("Tracing exception in d(Exception e)" + ee.Message);
                }
            }

        public static void SaveErrorLog(string str)
        {

            try
            {
                // Frame 1 is the method that called this overload, not this method itself.
                MethodBase caller = new StackFrame(1).GetMethod();

                string fname = ExtractBracketed(caller.Name);

                Trace.WriteLine(ThreadAndDateInfo + caller.DeclaringType + "." + fname + ": " + str);
            }
            catch (Exception ee)
            {
                Console.WriteLine( "Tracing exception in d(string str)"  + ee.Message);
            }


        }

        

        private static string ExtractBracketed(string str)
        {
            string val;
            // A name without '<' is returned unchanged. Otherwise only the text inside the first
            // <...> pair is kept, so "A.<Main>b" becomes "Main".
            if (str.IndexOf('<') > -1)
            {
                Regex regex = new Regex(@"\<([^>]*)\>");

                val = regex.Match(str).Groups[1].Value;
             }
            else
            {
                val = str;
            }

            // An empty result, from "<>" or from empty input, is replaced with a quoted
            // placeholder so the name is never blank in the log.
            if (val == "")
            {
                return "'Emtpy'";
            }

            return val;
            
        }

        public static string ThreadAndDateInfo
        {
            get
            {
              // The timestamp is day/month hour:minute:second with six fractional digits and no
              // year. The trailing space separates the prefix from the message.
              return "[" + System.Threading.Thread.CurrentThread.ManagedThreadId + " - " + System.DateTime.Now.ToString("dd/MM HH:mm:ss.ffffff") + "] "  ;
              
            }
        }
    }
}
