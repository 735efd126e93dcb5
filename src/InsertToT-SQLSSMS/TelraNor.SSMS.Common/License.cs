/*
 * Static helpers for licensing and assembly metadata. IsRegistered reads the encrypted KEY
 * registry value through ModifyRegistry, decrypts it with CryptorEngine and splits it into four
 * comma-separated fields. It writes those fields back as EMAIL, HW, PROD and DATE, then checks the
 * date, hardware ID and product title. RegisteredTo and GoToRegisterWebsite read EMAIL, which in
 * this code only IsRegistered writes. The Assembly accessors read attributes of the executing
 * assembly, so their values follow whichever assembly this class is compiled into.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Security.Cryptography; 
using TelraNor.SSMS.Licensing; //for registry class

namespace TelraNor.SSMS
{
   /// <summary>
   /// Holds only static members and keeps no state of its own; all persistent values go through
   /// ModifyRegistry.
   /// </summary>
   internal class License
    {
        
        /// <summary>
        /// Returns an Eccrypted string of the Enviornment.MacheineName as a Computer Name Identifier.
        /// </summary>
        /// <returns>Encrypted String</returns>
        public static string EncryptedComputerName()
        {
            // Uses the same CryptorEngine call and flag as the c= parameter of
            // GoToRegisterWebsite, so both yield the same encoded machine name.
            return CryptorEngine.Encrypt(Environment.MachineName, true);
        }

        /// <summary>
        /// Launches the website where customers can purchase products for the add-in.
        /// </summary>
        public static void GoToPurchaseWebsite()
        {
            // Process.Start on a URL opens it with the system's default handler for that scheme.
            string url = @"http://store.vendor.example/index.php?main_page=product_info&cPath=65&products_id=186";
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (System.ComponentModel.Win32Exception win32Exception)
            {
                // Only this error code shows a message; a Win32Exception with any other code is
                // caught and produces nothing.
                if (win32Exception.ErrorCode == -2147467259) //browser not found
                    System.Windows.Forms.MessageBox.Show(win32Exception.Message + ". If this persists, contact support@vendor.example", "No Browser Exception");
            }
            catch (System.Exception exception1)
            {
                System.Windows.Forms.MessageBox.Show(exception1.Message + ". If this persists, contact support@vendor.example", "System Exception");
            }
        }

        public static void GoToRegisterWebsite()
        {
            ModifyRegistry myRegistry = new ModifyRegistry(); //registry helper
            // The query string is assembled by plain concatenation. Email comes from the registry,
            // trimmed and lowercased. OS version is sent as text. Machine name, hardware ID and
            // assembly title are each passed through CryptorEngine.Encrypt.
            string url = "http://store.vendor.example/register/activate/" + @"?e=" + myRegistry.Read("EMAIL").Trim().ToLower() + @"&o=" + Environment.OSVersion.ToString() + @"&c=" + CryptorEngine.Encrypt(Environment.MachineName, true) + @"&h=" + CryptorEngine.Encrypt(HardwareID.Value(), true) + @"&p=" + CryptorEngine.Encrypt(AssemblyTitle, true);
           
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (System.ComponentModel.Win32Exception win32Exception)
            {
                if (win32Exception.ErrorCode == -2147467259) //browser not found
                    System.Windows.Forms.MessageBox.Show(win32Exception.Message + ". If this persists, contact support@vendor.example", "No Browser Exception");
            }
            catch (System.Exception exception1)
            {
                System.Windows.Forms.MessageBox.Show(exception1.Message + ". If this persists, contact support@vendor.example", "System Exception");
            }
        }


        /// <summary>
        /// This method checks the registry for the registered application.
        /// </summary>
        /// <returns>Returns true or false if the application is registered or not and is set to "1" for true or "0" for false.</returns>
        public static bool IsRegistered(bool suppressMessages = false)
        {           
            // Never changed below, so the method returns true only when it falls through every
            // check without returning or throwing.
            bool isValid = true;
            try
            {                
                string data = "";

                //Load the ModifyRegistry object
                ModifyRegistry myRegistry = new ModifyRegistry();

                // An empty or missing KEY is replaced with the literal "NULL", so Decrypt always
                // receives a non-empty string. The value is read a second time in the else branch.
                if (string.IsNullOrEmpty(myRegistry.Read("KEY")))
                {
                    data = "NULL";                    
                }
                else
                {
                    data = myRegistry.Read("KEY");                    
                }
                                
                string data2 = CryptorEngine.Decrypt(data, true);

                // The decrypted key is expected as email,hardware,product,date; a comma inside any
                // field changes the count.
                string[] res = data2.Split(',');

                // Any field count other than four returns false with no message and nothing
                // written to the registry.
                if (res.Length != 4)
                {
                    return false;
                }

                // The fields are stored before any check below, so a key that later fails
                // validation still leaves its values in the registry. RegisteredTo then reads
                // EMAIL from here.
                myRegistry.Write("EMAIL", res[0].ToString().ToLower());
                myRegistry.Write("HW", res[1].ToString());
                myRegistry.Write("PROD", res[2].ToString());
                myRegistry.Write("DATE", res[3].ToString());

                // The key is rejected when its date is later than one year from now. An
                // unparseable date makes DateTime.Parse throw a FormatException, which lands in
                // the SystemException catch.
                if (DateTime.Parse(res[3]) > DateTime.Now.AddYears(1))
                {
                    throw new NotSupportedException("Your license has expired for this product on " + DateTime.Parse(res[3]).AddYears(100) + ". Please visit our website and obtain a new license for this computer.");
                }

                // The hardware field must match HardwareID.Value() exactly, with an ordinal,
                // case-sensitive comparison.
                if (HardwareID.Value() != res[1])
                {
                    throw new NotSupportedException("Your computer hardware does not match the license installed on this computer. Please visit our website and obtain a valid license for this computer.");
                }

                // The product field must equal AssemblyTitle, so renaming the assembly title
                // invalidates existing keys.
                if (AssemblyTitle != res[2])
                {
                    throw new NotSupportedException("Your license is not valid for this application. Please visit our website and obtain a valid license for this application on this computer. " + Environment.NewLine + Environment.NewLine + "Your Application: " + AssemblyTitle + Environment.NewLine + "License is for: " + res[2]);
                }
            }
            catch (IndexOutOfRangeException)
            {
                // Handled silently, like a wrong field count.
                return false;
            }
            catch (NotSupportedException ex)
            {
                // suppressMessages affects only this path. This catch must stay above the
                // SystemException one, because NotSupportedException derives from it.
                if (suppressMessages == false)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message ?? "", "License Not Valid");
                }
                return false;
            }
            catch (SystemException m)
            {
                // Catches the remaining SystemException types, such as a FormatException from the
                // date parse, and always shows a message. Exceptions outside SystemException
                // propagate to the caller.
                System.Windows.Forms.MessageBox.Show("We are having a problem locating your license key. Perhaps you have made a system modification (i.e., file system, registry). You will need to visit our website and obtain a valid license. " + m.Message, "System License General Exception");
                return false;
            }

            return isValid; 
        }

        /// <summary>
        /// This method returns the email address for the registration.
        /// </summary>
        /// <returns>Returns String value of the email address associated with the registration.</returns>
        public static string RegisteredTo()
        {
            // Calls IsRegistered without suppressing messages, so this can show a message box, and
            // it refreshes EMAIL before the read.
            if (IsRegistered())
            {
                //Load the ModifyRegistry object
                ModifyRegistry myRegistry = new ModifyRegistry();

                return myRegistry.Read("EMAIL");
            }
            else { return "Not Licensed - Please purchase"; }
        }

        /// <summary>
        /// Hash function for client side encryption... Not secure... but protects against attempts to defeat the hack.
        /// </summary>
        public static string GetMD5Hash(string value, bool upperCase)
        {
            // Hashes the ASCII bytes of value; characters outside ASCII are encoded as '?', so
            // strings differing only in such characters hash alike.
            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
            byte[] bs = System.Text.Encoding.ASCII.GetBytes(value);
            bs = x.ComputeHash(bs);
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            foreach (byte b in bs)
            {
                // "x2" gives two lowercase hex digits per byte, e.g. 10 becomes "0a"; the 16-byte
                // MD5 digest yields 32 characters.
                s.Append(b.ToString("x2"));
            }
            if (upperCase) return s.ToString().ToUpper();
            return s.ToString();
        }

        #region AssemblyAccessors
        public static string AssemblyTitle
        {
            get
            {
                // Reads the attribute from the executing assembly, i.e. the one containing this
                // class.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // An empty title falls through to the file-name fallback, the same as a
                    // missing attribute.
                    if (titleAttribute.Title != "")
                    {
                         return titleAttribute.Title;
                    }
                }
                 return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public static string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // A missing attribute yields an empty string rather than null; the three accessors
                // below use the same rule.
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public static string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public static string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public static string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion
    }
}
