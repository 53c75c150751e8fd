/*
 * A date picker that also carries a string tag and exchanges its value as an eight-digit year,
 * month, day string; SetCurrentVal accepts that string or a DateTime.
 */
using System;
using System.Windows.Forms;


namespace Telvotia.Controls
{
    public class BriralorDateTimePicker : DateTimePicker,BriralorControl
    {
        
        
        public string _strTag;

        public void setSpecialTag(string strTag)
        {
            _strTag = strTag;
        }

        public string GetSpecialTag()
        {
            return _strTag;
        }



        public object GetCurrentVal()
        {
            
            return this.Value.ToString("yyyyMMdd");
        }
        public void SetCurrentVal(Object value)
        {

            try
            {
                if(value.GetType().ToString()=="System.String")
                {
                    // Inserting at 4, then at 7 (shifted by the first dash), gives year-month-day
                    // form for DateTime.Parse.
                    string strDT = value.ToString().Insert(4, "-");
                    strDT = strDT.Insert(7, "-");
                    this.Value = DateTime.Parse(strDT);
                }
                    

                else 
                this.Value = (DateTime)value;
                
            }
            catch (Exception w)
            {
                // Unparseable strings or non-DateTime objects are logged to Errors.txt, and the
                // current Value stays unchanged.
                BriralorLog.getInstance()
                .SimpleWriteToLogAppend(
                    "Error in SetCurrentVal for DateTimePicker "+value.ToString() + w.Message, "Errors.txt",BriralorLog.LOG_ERROR,true);

            }
            

        }

    }
}
