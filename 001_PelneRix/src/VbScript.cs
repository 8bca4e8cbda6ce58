/*
 * Hosts a VBScript engine created through COM and lets the host run scripts against its own
 * objects. The constructor creates the engine and registers Form, Picker and each caller-supplied
 * object under a script name. AddTagValue and AddTable wrap more host objects and register them
 * the same way. AddCode loads the script source and keeps it in code, so that the error handlers
 * in the constructor, Exec, Run and AddCode can quote the failing line. Run, RunIfExists, Exec and
 * Calc then run procedures, statements or expressions in that engine, so the source and objects
 * must be added before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace PelneRix
{
    public class VbScript
    {
        
        /// <summary>
        /// Late-bound engine instance; stays null when creation fails, which is why every catch
        /// block checks it first.
        /// </summary>
        protected dynamic scriptObj;
        /// <summary>
        /// Source text from the last AddCode call; stays empty until then, so the constructor's
        /// handler splits an empty string.
        /// </summary>
        protected string code = "";
        //==========================================
        public  FormObj Form = new FormObj();
        public VbPicker vbPicker = new VbPicker();
        //=======================================================
        public VbScript(List<ScriptObject> Objects)
        {
            try
            {

                // Registration happens after creation, so any failure here lands in the catch
                // below.
                scriptObj = GetScriptObject();
                scriptObj.AddObject("Form", Form, false);
                scriptObj.AddObject("Picker", vbPicker, false);

                foreach (var obj in Objects)
                {
                    scriptObj.AddObject(obj.Name, obj.Object);
                }
            }
            catch 
            {
                if (scriptObj == null) { mg.Message(PelneRix.Properties.Resources.ScriptError); return; }
                string ln = "";
                string[] s = code.Split('\n');
                int line = scriptObj.Error.line;
                if (line > 0)
                {
                    line--;
                }
                if (line >= 0)
                {
                    mg.Message(PelneRix.Properties.Resources.ScriptError + "\n" + ln + scriptObj.Error.description + "\n" +
            "Line " + (line + 1).ToString() + "\n" + "Column " + scriptObj.Error.column + "\n" + s[line]);
                }
            }
        }



        public void Exec(string s)
        {
            try
            {
         
                // Every single quote becomes a double quote, so Form.Caption = 'Hi' runs as
                // Form.Caption = "Hi".
                string q = s.Replace("'", "\"");
                scriptObj.ExecuteStatement(q);
            }
            catch
            {
                if (code == null) { mg.Message ("No code to run "); return; }
                if (scriptObj == null) { return; }
                string ln = "";
                string[] c = code.Split('\n');
                // Same line-number mapping as in the constructor: the engine's 1-based line
                // becomes a 0-based index into code.
                int line = scriptObj.Error.line;
                if (line > 0)
                {
                    line--;
                }
                if (line >= 0)
                {
                    mg.Message(PelneRix.Properties.Resources.ScriptError + "\n" + ln +
                        scriptObj.Error.description + "\n" + "Line " + (line + 1).ToString() + "\n" + "Column " +
                        scriptObj.Error.column + "\n" + c[line]);
                }
            }
        }
        //=======================================================
        public String Calc(string eq)
        {
            // Stays empty when the expression evaluates to null; for example "1+2" returns "3".
            string res = "";
            try
            {
         
                string q = eq.Replace("'", "\"");
                dynamic r = scriptObj.Eval(q);
                if (r!=null)
                {
                    res = r.ToString();
                }
            
            }
            catch 
            {
                if (scriptObj == null) { return "err"; }
                // Any failure ends with the result "err".
                res = scriptObj.Error.Description;
                res = "err";
            }
            return res;
        }
       
        //=======================================================
        public static dynamic GetScriptObject()
        {
            dynamic engine;

            // The engine type is looked up by a fixed class id and its language is set before the
            // engine is returned.
            Type t = Type.GetTypeFromCLSID(Guid.Parse("0E59F1D5-1FBE-11D0-8FF2-00A0D10038BC"));

            engine = Activator.CreateInstance(t, false);
          
            engine.Language = "vbscript";
            return engine;
        }
        //=======================================================
        public void RunIfExists(string Method)
        {
            // Tests only whether the name occurs anywhere in the source text, as a substring.
            if (code.Contains(Method))
            {
                Run(Method);
            }
            
        }
        //=======================================================
        public void Run (string Method)
        {
            try
            {
                // Surrounding whitespace is removed from the procedure name before the call.
                scriptObj.Run(Method.Trim());
            }
            catch 
            {
                if (scriptObj == null) { return; }
                string ln = "";
                string[] s = code.Split('\n');
                // Same line-number mapping as in the constructor, applied to the loaded source.
                int line = scriptObj.Error.line;
                if (line > 0)
                {
                    line--;
                }
                if (line >= 0)
                {
                    mg.Message(PelneRix.Properties.Resources.ScriptError + "\n" + ln + scriptObj.Error.description + "\n" +
            "Line " + (line + 1).ToString() + "\n" + "Column " + scriptObj.Error.column + "\n" + s[line]);
                }
            }
        }

        public void AddTagValue(TagValue tv)
        {
            try
            {
                VbTagValue vtv = new VbTagValue(tv);
                // The tag becomes the script-visible name of the wrapper; any failure is dropped
                // without a message.
                scriptObj.AddObject(tv.Tag, vtv);
            }
            catch { }
        }
        public void AddTable(Table table)
        {
            try
            {
                VbTable vt = new VbTable(table);
                // The table name becomes the script-visible name; failures are ignored as in
                // AddTagValue.
                scriptObj.AddObject(table.Name, vt);
            }
            catch { }
        }
        public void AddCode(string Code)
        {
            // The source is stored before it is loaded, so a load error can still show its
            // offending line.
            code = Code;
            try
            {
                scriptObj.AddCode(code);
            }
            catch
            {
                if (scriptObj == null) { return; }
                string ln = "";
                string[] s = code.Split('\n');
                int line = scriptObj.Error.line;
                if (line > 0)
                {
                    line--;
                }
                if (line >= 0)
                {
                    mg.Message(PelneRix.Properties.Resources.ScriptError + "\n" + ln + scriptObj.Error.description + "\n" +
            "Line " + (line + 1).ToString() + "\n" + "Column " + scriptObj.Error.column + "\n" + s[line]);
                }
            }
        }
    }
}
