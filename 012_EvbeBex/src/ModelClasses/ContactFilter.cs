/*
 * Keeps a list of filter lines plus a combine mode, saves and loads them as XML, and picks the
 * contacts that pass. FindMatchingContacts runs TestAgainstFilter on each contact. That method
 * looks up each line's member in the contact's data, splits the line's test value on OR or AND
 * connectors when present, and checks each part with TestSingleValue. It then joins the line
 * results by AndCombination. Errors are logged through Debug.WriteLogLine and become false or an
 * empty filter instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using EvbeBex.ModelClasses;


namespace EvbeBex.ModelClasses
{
    [Serializable]
    public class ContactFilter 
    {
        /// <summary>
        /// An empty list makes isAllTrue stay true, so in AND mode every contact matches, while in
        /// OR mode none does.
        /// </summary>
        public List<ContactFilterLine> filterLines = new List<ContactFilterLine>();
        /// <summary>
        /// True requires every line to pass; false lets a single passing line accept the contact.
        /// </summary>
        public bool AndCombination = true;

        /// <summary>
        /// Connectors need the surrounding spaces and match case-sensitively, so "a OR b" splits
        /// but "a or b" and "aORb" do not; XmlSerializer skips these private arrays.
        /// </summary>
        private string[] orConnectors = new string[] { " OR ", " || ", " ODER " };
        private string[] andConnectors = new string[] { " AND ", " && ", " UND " };

       


        /// <summary>
        /// Writes the public fields as XML and replaces any existing file; a failure is only
        /// logged, so the caller gets no signal.
        /// </summary>
        public void Save(string filename)
        {
            try
            {
                XmlSerializer formatter = new XmlSerializer(typeof(ContactFilter));
                Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(stream, this);
                stream.Close();
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }

        }

        
        /// <summary>
        /// A missing file yields a default filter (no lines, AND mode), and so does any exception;
        /// the reader refuses DTDs and resolves no external references.
        /// </summary>
        public static ContactFilter Load(string filename)
        {
            try
            {
                ContactFilter filter = new ContactFilter();
                if (File.Exists(filename))
                {
                    XmlSerializer formatter = new XmlSerializer(typeof(ContactFilter));
                    Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(stream, settings))
                    {
                        filter = (ContactFilter)formatter.Deserialize(reader);
                    }
                    stream.Close();
                }
                return filter;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return new ContactFilter();
            }

        }
        
        /// <summary>
        /// Each value of the collection is cast to Contact, and the result keeps the collection's
        /// enumeration order.
        /// </summary>
        public List<Contact> FindMatchingContacts(InfoItemCollection contacts, Model model)
        {
            List<Contact> filteredContacts = new List<Contact>();
            
            foreach (Contact con in contacts.Values)
            {
                bool isMatching = TestAgainstFilter(con, model);
                if (isMatching) filteredContacts.Add(con);
            }

            return filteredContacts;

        }

        /// <summary>
        /// A null valueLine throws inside the loop, and the catch turns that into false.
        /// </summary>
        private bool ContainsOrConnectors(string valueLine)
        {
            try
            {
                
                foreach (string s in orConnectors)
                {
                    if (valueLine.Contains(s)) return true;
                }
                return false;

            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return false;
            }

        }
        private bool ContainsAndConnectors(string valueLine)
        {
            try
            {

                foreach (string s in andConnectors)
                {
                    if (valueLine.Contains(s)) return true;
                }
                return false;

            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return false;
            }

        }
        /// <summary>
        /// A null TestValue passes both connector checks as false, then makes ToLower throw before
        /// TestSingleValue's try, so the exception lands in this catch and rejects the whole
        /// contact.
        /// </summary>
        private bool TestAgainstFilter(Contact contact, Model model)
        {
            try
            {
                OrderedDictionary contactData = contact.GetContactData(true, true);
                bool isAllTrue = true;
                bool isAnyTrue = false;

                foreach (ContactFilterLine line in filterLines)
                {
                    // A member name absent from the dictionary gives null here; TestSingleValue
                    // then throws on contactData.Type and reports false for that line.
                    ContactData cData = (ContactData)contactData[line.MemberName];
                    bool state;
                    // OR is checked first, so "a AND b OR c" splits only on OR, and "a AND b" is
                    // then tested as one literal value.
                    if (ContainsOrConnectors(line.TestValue))
                    {
                        state = TestMultiOrValueLine(cData, line.MemberName, line.TestValue, line.comparisionType, model);
                    }
                    else if (ContainsAndConnectors(line.TestValue))
                    {
                        state = TestMultiAndValueLine(cData, line.MemberName, line.TestValue, line.comparisionType, model);
                    }
                    else
                    {
                        state = TestSingleValue(cData, line.MemberName, line.TestValue, line.comparisionType, model);
                    }
                   

                    // Line results true and false give isAllTrue false and isAnyTrue true, so AND
                    // mode rejects the contact and OR mode accepts it.
                    if (!state) isAllTrue = false;
                    if (state) isAnyTrue = true;
                }

                if (AndCombination)
                {
                    if (isAllTrue) return true;
                }
                if (!AndCombination)
                {
                    if (isAnyTrue) return true;
                }
                return false;

            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return false;
            }
        }

        /// <summary>
        /// "north OR south" splits into "north" and "south" and returns at the first part that
        /// passes; a value of only " OR " leaves no parts and fails.
        /// </summary>
        private bool TestMultiOrValueLine(ContactData contactData, string testName, string testValue, ComparisionTypes comparision, Model model)
        {
            try
            {
                // break testvalue into the several values

                string[] separated = testValue.Split(orConnectors, StringSplitOptions.RemoveEmptyEntries);
                if (separated.Length == 0) return false;
                foreach (string s in separated)
                {
                    bool state = TestSingleValue(contactData, testName, s, comparision, model);
                    if (state == true) return true;
                }
                return false;

            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return false;
            }
        }
        /// <summary>
        /// Every part must pass; the loop stops at the first part that fails, so "north AND street"
        /// needs both words in the field.
        /// </summary>
        private bool TestMultiAndValueLine(ContactData contactData, string testName, string testValue, ComparisionTypes comparision, Model model)
        {
            try
            {
                // break testvalue into the several values

                string[] separated = testValue.Split(andConnectors, StringSplitOptions.RemoveEmptyEntries);
                if (separated.Length == 0) return false;
                foreach (string s in separated)
                {
                    bool state = TestSingleValue(contactData, testName, s, comparision, model);
                    if (state == false) return false;
                }
                return true;

            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return false;
            }
        }
        /// <summary>
        /// Comparisons ignore case because both sides are lower-cased; for strings other than
        /// categoryId, IsEqual uses the same substring test as Contains, so "ann" matches "Joanna".
        /// </summary>
        private bool TestSingleValue(ContactData contactData, string testName, string testValue, ComparisionTypes comparision, Model model)
        {
            string lvTestValue = testValue.ToLower();
            
            try
            {

                switch (comparision)
                {
                    case ComparisionTypes.Contains:
                        
                        if (contactData.Type == typeof(string))
                        {
                            if ((string)contactData.Value != null)
                            {
                                return ((string)contactData.Value).ToLower().Contains(lvTestValue);
                            }else
                            {
                                return false;
                            }
                        }

                        // Members that are not strings pass Contains no matter the test value.
                        return true;

                    case ComparisionTypes.IsEqual:
                        if (contactData.Type == typeof(string))
                        {
                            // Both the stored id and the test value are resolved through the model
                            // and compared by reference, so two lookups that both return null
                            // count as equal.
                            if (contactData.MemberName == "categoryId")
                            {
                                Category cat1 = model.GetContactCategoryExcact((string)contactData.Value);
                                Category cat2 = model.GetContactCategoryExcact(testValue);
                                if ((object)cat1 == (object)cat2) return true;
                                return false;
                            } else
                            {
                                if ((string)contactData.Value != null)
                                {
                                    return ((string)contactData.Value).ToLower().Contains(lvTestValue);
                                } else return false;
                            }


                        }
                        if (contactData.Type == typeof(DateTime))
                        {
                            if (contactData.Value != null)
                            {
                                // Only the stored value is cut to its date, so a test value whose
                                // time of day is not midnight never matches; unparsable text
                                // throws and ends as false.
                                return ((DateTime)contactData.Value).Date.Equals(Convert.ToDateTime(testValue));
                            } else
                            {
                                return false;
                            }
                        }
                        if (contactData.Type == typeof(bool))
                        {
                            if (contactData.Value != null)
                            {
                                // Convert.ToBoolean takes "true" or "false" in any case; any other
                                // text throws and the line fails.
                                return ((bool)contactData.Value).Equals(Convert.ToBoolean(testValue));
                            } else
                            {
                                return false;
                            }
                        }

                        // Member types other than string, DateTime and bool pass IsEqual.
                        return true;

                    case ComparisionTypes.GreaterThan:
                        if (contactData.Type == typeof(DateTime))
                        {
                            // DateTime.MinValue counts as unset and fails both GreaterThan and
                            // LessThan; a null value throws on the cast and also fails.
                            if ((DateTime)contactData.Value == DateTime.MinValue) return false;

                            return (DateTime)contactData.Value > Convert.ToDateTime(testValue);
                        }
                        // Non-date members pass GreaterThan, and likewise LessThan below.
                        return true;
                    case ComparisionTypes.LessThan:
                        if (contactData.Type == typeof(DateTime))
                        {
                            if ((DateTime)contactData.Value == DateTime.MinValue) return false;
                            return (DateTime)contactData.Value < Convert.ToDateTime(testValue);
                        }
                        return true;



                    default:
                        // Any comparison type without a case here lets every contact pass.
                        return true;
                }
            }
            catch (Exception e)
            {
                // After logging, control falls through to the final return false.
                Debug.WriteLogLine(e);
                
            }
            return false;
        }

     
            
    }


    /// <summary>
    /// One condition: MemberName is the key into the contact data, and TestValue may join several
    /// values with OR or AND connectors.
    /// </summary>
    [Serializable]
    public class ContactFilterLine
    {
        public string MemberName;
        public ComparisionTypes comparisionType;
        public string TestValue;

    }

}
