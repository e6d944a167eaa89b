/*
 * Evaluates an account's mail rules against a message and carries out the actions a matched rule
 * names. Each evaluation step comes in two overloads: one for a parsed Rebex MailMessage and one
 * for a stored Email record. Evaluation runs checkAllRules → checkRule → checkCondition → one
 * field-specific check, and yields the first active matching rule or null. The remaining static
 * methods perform actions: forwarding, copying and moving mails, marking them read and setting
 * categories. They write .eml files under MailDataRoot/<account address>, update the database
 * through DataHandling, DataAccess or MailCentral, and in the batch variants also set IMAP flags.
 * Most action methods catch every exception and only log it through Tracer.
 */
using System;
using System.Collections.Generic;

using EmailModule;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.BLL.Rules;
using Rebex.Mail;
using Rebex.Mime.Headers;
using BLL.Trace;
using BLL;
using Rebex.Net;
using System.IO;
using Rebex.Mime;

namespace EmailModule.Rules
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state here beyond the files,
    /// database and IMAP session passed in or reached through singletons.
    /// </summary>
    public class RulesHandling
    {
        /// <summary>
        /// Loads the account's rules and returns the first one that is active and whose conditions
        /// hold, so list order decides precedence and at most one rule is returned even when
        /// several would match. Returns null when the list is empty or nothing matches.
        /// </summary>
        public static MailRule checkAllRules(MailMessage msg, MailAccount acc)
        {
            bool conditionFulfilled;
            List<MailRule> rules = DataHandling.getRulesOfAccount(acc.AccountId);
            foreach (MailRule rule in rules)
            {
                // Rules are compared against the account id again even though they were loaded by
                // that id, so a rule belonging to another account is skipped rather than applied.
                if (rule.AccountId == acc.AccountId)
                {
                    if (rule.IsActive)
                    {
                        conditionFulfilled = checkRule(msg, rule);
                        if (conditionFulfilled)
                        {
                            return rule;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same first-match search as the MailMessage overload, but conditions are checked against
        /// the stored Email record. With this overload a CC condition never holds, because the
        /// Email version of checkCondition returns false for CC.
        /// </summary>
        public static MailRule checkAllRules(Email mail, MailAccount acc)
        {
            bool conditionFulfilled;
            List<MailRule> rules = DataHandling.getRulesOfAccount(acc.AccountId);
            foreach (MailRule rule in rules)
            {
                if (rule.AccountId == acc.AccountId)
                {
                    if (rule.IsActive)
                    {
                        conditionFulfilled = checkRule(mail, rule);
                        if (conditionFulfilled)
                        {
                            return rule;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Combines a rule's conditions by its Match mode and stops at the first deciding
        /// condition. All: false on the first failing condition, true if none fail. Any: true on
        /// the first passing condition, false otherwise. Every other mode: false on the first
        /// passing condition, true if none pass. With an empty condition list, All and the last
        /// mode return true and Any returns false. Example: conditions [subject contains "x" →
        /// false, has attachment → true] give All false, Any true, and the last mode false.
        /// </summary>
        internal static bool checkRule(MailMessage msg, MailRule rule)
        {
            bool conditionFulfilled;
            if (rule.Match == MailRule.Matching.All)
            {
                conditionFulfilled = true;
                foreach(MailRuleCondition con in rule.Conditions)
                {
                    conditionFulfilled = checkCondition(msg, con);
                    if (conditionFulfilled == false)
                        return false;
                }
                return true;
            }
            else if (rule.Match == MailRule.Matching.Any)
            {
                conditionFulfilled = false;
                foreach (MailRuleCondition con in rule.Conditions)
                {
                    conditionFulfilled = checkCondition(msg, con);
                    if (conditionFulfilled == true)
                        return true;
                }
                return false;
            }
            else
            {
                // Reached for any Matching value other than All or Any, and succeeds only when no
                // condition holds.
                conditionFulfilled = true;
                foreach (MailRuleCondition con in rule.Conditions)
                {
                    conditionFulfilled = checkCondition(msg, con);
                    if (conditionFulfilled == true)
                        return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Same three-way combination as the MailMessage overload, with each condition tested
        /// against the stored Email.
        /// </summary>
        internal static bool checkRule(Email mail, MailRule rule)
        {
            bool conditionFulfilled;
            if (rule.Match == MailRule.Matching.All)
            {
                conditionFulfilled = true;
                foreach (MailRuleCondition con in rule.Conditions)
                {
                    conditionFulfilled = checkCondition(mail, con);
                    if (conditionFulfilled == false)
                        return false;
                }
                return true;
            }
            else if (rule.Match == MailRule.Matching.Any)
            {
                conditionFulfilled = false;
                foreach (MailRuleCondition con in rule.Conditions)
                {
                    conditionFulfilled = checkCondition(mail, con);
                    if (conditionFulfilled == true)
                        return true;
                }
                return false;
            }
            else
            {
                conditionFulfilled = true;
                foreach (MailRuleCondition con in rule.Conditions)
                {
                    conditionFulfilled = checkCondition(mail, con);
                    if (conditionFulfilled == true)
                        return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Dispatches on the condition's field. From, To and CC all go to checkAddressCondition,
        /// which reads c.Field again to choose the header. Date, Size and HasAttachment receive
        /// only the operator and raw value. An unknown field yields false, so under Any it never
        /// matches and under the last Match mode it never blocks.
        /// </summary>
        private static bool checkCondition(MailMessage msg, MailRuleCondition c)
        {
            switch (c.Field)
            {
                case MailRuleCondition.Fields.Subject:
                    return checkSubjectCondition(msg, c);
                case MailRuleCondition.Fields.From:
                    return checkAddressCondition(msg, c);
                case MailRuleCondition.Fields.To:
                    return checkAddressCondition(msg, c);
                case MailRuleCondition.Fields.CC:
                    return checkAddressCondition(msg, c);
                case MailRuleCondition.Fields.Date:
                    return checkDateCondition(msg, c.Operator, c.Value);
                case MailRuleCondition.Fields.Size:
                    return checkSizeCondition(msg, c.Operator, c.Value);
                case MailRuleCondition.Fields.HasAttachment:
                    return checkHasAttachmentCondition(msg, c.Operator);
                default:
                    return false;                   
            }
        }
        /// <summary>
        /// Email counterpart of the dispatcher. CC returns false directly, so the Email address
        /// check only ever sees From or To.
        /// </summary>
        private static bool checkCondition(Email mail, MailRuleCondition c)
        {
            switch (c.Field)
            {
                case MailRuleCondition.Fields.Subject:
                    return checkSubjectCondition(mail, c);
                case MailRuleCondition.Fields.From:
                    return checkAddressCondition(mail, c);
                case MailRuleCondition.Fields.To:
                    return checkAddressCondition(mail, c);
                case MailRuleCondition.Fields.CC:
                    return false;
                case MailRuleCondition.Fields.Date:
                    return checkDateCondition(mail, c.Operator, c.Value);
                case MailRuleCondition.Fields.Size:
                    return checkSizeCondition(mail, c.Operator, c.Value);
                case MailRuleCondition.Fields.HasAttachment:
                    return checkHasAttachmentCondition(mail, c.Operator);
                default:
                    return false;
            }
        }
        /// <summary>
        /// Compares the subject with the condition value after lowercasing both with ToLower, so
        /// matching ignores case. Each of the six text operators either tests equality or uses
        /// Contains, StartsWith or EndsWith; any other operator returns false. An empty value makes
        /// Contains, StartsWith and EndsWith match every subject and ContainsNot match none,
        /// because every string contains the empty string.
        /// </summary>
        private static bool checkSubjectCondition(MailMessage msg, MailRuleCondition c)
        {
            // The value is stored as an object and turned into text here. Example: value "Invoice"
            // becomes "invoice", so StartsWith matches the subject "INVOICE 42".
            string input = c.Value.ToString().ToLower();
            if (c.Operator == MailRuleCondition.Operators.Is)
            {
                if (msg.Subject.ToLower() == input)
                {
                    return true;
                }
                return false;
            }
            else if (c.Operator == MailRuleCondition.Operators.IsNot)
            {
                if (msg.Subject.ToLower() == input)
                {
                    return false;
                }
                return true;
            }
            else if (c.Operator == MailRuleCondition.Operators.Contains)
            {
                if (msg.Subject.ToLower().Contains(input))
                {
                    return true;
                }
                return false;
            }
            else if (c.Operator == MailRuleCondition.Operators.ContainsNot)
            {
                if (msg.Subject.ToLower().Contains(input))
                {
                    return false;
                }
                return true;
            }
            else if (c.Operator == MailRuleCondition.Operators.StartsWith)
            {
                if (msg.Subject.ToLower().StartsWith(input))
                {
                    return true;
                }
                return false;
            }
            else if (c.Operator == MailRuleCondition.Operators.EndsWith)
            {
                if (msg.Subject.ToLower().EndsWith(input))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Same case-insensitive subject comparison as the MailMessage overload, applied to the
        /// Email's stored Subject.
        /// </summary>
        private static bool checkSubjectCondition(Email mail, MailRuleCondition c)
        {
            string input = c.Value.ToString().ToLower();
            if (c.Operator == MailRuleCondition.Operators.Is)
            {
                if (mail.Subject.ToLower() == input)
                {
                    return true;
                }
                return false;
            }
            else if (c.Operator == MailRuleCondition.Operators.IsNot)
            {
                if (mail.Subject.ToLower() == input)
                {
                    return false;
                }
                return true;
            }
            else if (c.Operator == MailRuleCondition.Operators.Contains)
            {
                if (mail.Subject.ToLower().Contains(input))
                {
                    return true;
                }
                return false;
            }
            else if (c.Operator == MailRuleCondition.Operators.ContainsNot)
            {
                if (mail.Subject.ToLower().Contains(input))
                {
                    return false;
                }
                return true;
            }
            else if (c.Operator == MailRuleCondition.Operators.StartsWith)
            {
                if (mail.Subject.ToLower().StartsWith(input))
                {
                    return true;
                }
                return false;
            }
            else if (c.Operator == MailRuleCondition.Operators.EndsWith)
            {
                if (mail.Subject.ToLower().EndsWith(input))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        private static bool checkAddressCondition(MailMessage msg, MailRuleCondition c)
        {
            string input = c.Value.ToString().ToLower();
            bool success;
            MailAddressCollection header;
            if (c.Field == MailRuleCondition.Fields.From)
            {
                header = msg.From;
            }
            else if (c.Field == MailRuleCondition.Fields.To)
            {
                header = msg.To;
            }
            else
            {
                // Any field other than From or To reads CC; checkCondition routes only CC here
                // besides From and To.
                header = msg.CC;
            }
            // A missing or empty header returns false for every operator, including the negative
            // ones, so IsNot on a message without CC is false rather than true.
            if (header == null)
            {
                return false;                
            }
            if (header.Count == 0)
            {
                return false;
            }
            if (c.Operator == MailRuleCondition.Operators.Is)
            {
                // Each branch starts from its default (false for positive operators, true for
                // negative ones) and flips it at the first address that matches, breaking out of
                // the loop.
                success = false;
                foreach (MailAddress adr in header)
                {
                    if ((adr.ToString().ToLower() == input) || (adr.Address.ToLower() == input) || (adr.DisplayName.ToLower() == input))
                    {
                        success = true;
                        break;
                    }
                }
            }
            else if (c.Operator == MailRuleCondition.Operators.IsNot)
            {
                success = true;
                foreach (MailAddress adr in header)
                {
                    if ((adr.ToString().ToLower() == input) || (adr.Address.ToLower() == input) || (adr.DisplayName.ToLower() == input))
                    {
                        success = false;
                        break;
                    }
                }
            }
            else if (c.Operator == MailRuleCondition.Operators.Contains)
            {
                success = false;
                foreach (MailAddress adr in header)
                {
                    if ((adr.ToString().ToLower().Contains(input)) || (adr.Address.ToLower().Contains(input)) || (adr.DisplayName.ToLower().Contains(input)))
                    {
                        success = true;
                        break;
                    }
                }
            }
            else if (c.Operator == MailRuleCondition.Operators.ContainsNot)
            {
                success = true;
                foreach (MailAddress adr in header)
                {
                    if ((adr.ToString().ToLower().Contains(input)) || (adr.Address.ToLower().Contains(input)) || (adr.DisplayName.ToLower().Contains(input)))
                    {
                        success = false;
                        break;
                    }
                }
            }
            else if (c.Operator == MailRuleCondition.Operators.StartsWith)
            {
                success = false;
                foreach (MailAddress adr in header)
                {
                    if ((adr.ToString().ToLower().StartsWith(input)) || (adr.Address.ToLower().StartsWith(input)) || (adr.DisplayName.ToLower().StartsWith(input)))
                    {
                        success = true;
                        break;
                    }
                }
            }
            else if (c.Operator == MailRuleCondition.Operators.EndsWith)
            {
                success = false;
                foreach (MailAddress adr in header)
                {
                    if ((adr.ToString().ToLower().EndsWith(input)) || (adr.Address.ToLower().EndsWith(input)) || (adr.DisplayName.ToLower().EndsWith(input)))
                    {
                        success = true;
                        break;
                    }
                }
            }
            else
            {
                // An operator that is not one of the six text operators never matches an address.
                success = false;
            }
            return success;
        }
        /// <summary>
        /// Tests From (or To for any other field) on a stored Email. Unlike the MailMessage
        /// overload, only the first contact is examined. Other contacts in the field are ignored. A
        /// null field or one with no contacts returns false for every operator.
        /// </summary>
        private static bool checkAddressCondition(Email mail, MailRuleCondition c)
        {
            string input = c.Value.ToString().ToLower();
            bool success;
            EmailAddressField header;
            if (c.Field == MailRuleCondition.Fields.From)
            {
                header = mail.From;
            }
            else
            {
                header = mail.To;
            }
            if (header == null || header.Contacts.Count < 1)
            {
                return false;
            }
            // A stored mail keeps its sender as one string ("Name <address>"); it is split into
            // address and name as in a received mail.
            if (string.IsNullOrEmpty(header.Contacts[0].Name) && !string.IsNullOrEmpty(header.Contacts[0].Address))
            {
                // The reassignment replaces only the local header variable with a new field
                // holding the parsed contact; mail.From itself is not changed here.
                Rebex.Mime.Headers.MailAddress parsed = new Rebex.Mime.Headers.MailAddress(header.Contacts[0].Address);
                header = new EmailAddressField();
                header.Contacts.Add(new EmailContact(parsed.Address, parsed.DisplayName));
            }
            // Each operator first tests the contact's string form and then falls back to the
            // address and the name separately. A null or empty address or name is skipped, so it
            // can neither match nor cause a ToLower call on null.
            if (c.Operator == MailRuleCondition.Operators.Is)
            {
                success = false;
                string headerValue = header.Contacts[0].ToString().ToLower();
                if (headerValue == input)
                {
                    success = true;
                }
                else
                {
                    if ((!string.IsNullOrEmpty(header.Contacts[0].Address) && header.Contacts[0].Address.ToLower() == input) ||
                        (!string.IsNullOrEmpty(header.Contacts[0].Name) && header.Contacts[0].Name.ToLower() == input))
                    {
                        success = true;
                    }
                }
            }
            else if (c.Operator == MailRuleCondition.Operators.IsNot)
            {
                // IsNot is the exact negation of Is: true only when neither the string form, the
                // address nor the name equals the value. An empty address or name counts as not
                // equal.
                success = false;
                string headerValue = header.Contacts[0].ToString().ToLower();
                if (headerValue == input)
                {
                    success = false;
                }
                else
                {
                    if ((string.IsNullOrEmpty(header.Contacts[0].Address) || header.Contacts[0].Address.ToLower() != input) &&
                        (string.IsNullOrEmpty(header.Contacts[0].Name) || header.Contacts[0].Name.ToLower() != input))
                    {
                        success = true;
                    }
                }

            }
            else if (c.Operator == MailRuleCondition.Operators.Contains)
            {
                // Contains succeeds if the value occurs in the string form, the address or the
                // name.
                success = false;
                string headerValue = header.Contacts[0].ToString().ToLower();
                if (headerValue.Contains(input))
                {
                    success = true;
                }
                else
                {
                    if ((!string.IsNullOrEmpty(header.Contacts[0].Address) && header.Contacts[0].Address.ToLower().Contains(input)) ||
                        (!string.IsNullOrEmpty(header.Contacts[0].Name) && header.Contacts[0].Name.ToLower().Contains(input)))
                    {
                        success = true;
                    }
                }
            }
            else if (c.Operator == MailRuleCondition.Operators.ContainsNot)
            {
                // ContainsNot succeeds only when the value occurs in none of the three forms; an
                // empty address or name counts as not containing it.
                success = false;
                string headerValue = header.Contacts[0].ToString().ToLower();
                if (headerValue.Contains(input))
                {
                    success = false;
                }
                else
                {
                    if ((string.IsNullOrEmpty(header.Contacts[0].Address) || !header.Contacts[0].Address.ToLower().Contains(input)) &&
                        (string.IsNullOrEmpty(header.Contacts[0].Name) || !header.Contacts[0].Name.ToLower().Contains(input)))
                    {
                        success = true;
                    }
                }
            }
            else if (c.Operator == MailRuleCondition.Operators.StartsWith)
            {
                // StartsWith and EndsWith follow the same pattern as Contains: the string form
                // first, then the address and the name.
                success = false;
                string headerValue = header.Contacts[0].ToString().ToLower();
                if (headerValue.StartsWith(input))
                {
                    success = true;
                }
                else
                {
                    if ((!string.IsNullOrEmpty(header.Contacts[0].Address) && header.Contacts[0].Address.ToLower().StartsWith(input)) ||
                        (!string.IsNullOrEmpty(header.Contacts[0].Name) && header.Contacts[0].Name.ToLower().StartsWith(input)))
                    {
                        success = true;
                    }
                }
            }
            else if (c.Operator == MailRuleCondition.Operators.EndsWith)
            {
                success = false;
                string headerValue = header.Contacts[0].ToString().ToLower();
                if (headerValue.EndsWith(input))
                {
                    success = true;
                }
                else
                {
                    if ((!string.IsNullOrEmpty(header.Contacts[0].Address) && header.Contacts[0].Address.ToLower().EndsWith(input)) ||
                        (!string.IsNullOrEmpty(header.Contacts[0].Name) && header.Contacts[0].Name.ToLower().EndsWith(input)))
                    {
                        success = true;
                    }
                }
            }
            else
            {
                success = false;
            }
            return success;
        }        
        /// <summary>
        /// Decides whether the message date lies on the day named by the condition value. The value
        /// is parsed with DateTime.TryParse; if that fails, today's date is used. The day window
        /// runs from 00:00:01 to 23:59:59. Is means inside the window, IsNot outside it, Before
        /// earlier than its start, and Past later than its end. Any other operator returns false.
        /// Times in the first second after midnight and in the final partial second after 23:59:59
        /// fall outside the window. They therefore count as Before or Past, not Is.
        /// </summary>
        private static bool checkDateCondition(MailMessage msg, MailRuleCondition.Operators op, object val)
        {
            DateTime date;
            bool converted = DateTime.TryParse(val.ToString(), out date);
            if (converted == false)
            {
                date = DateTime.Now;
            }
            DateTime startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 1);
            DateTime endOfDay = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
            // The header date is converted to local time so it can be compared with the window,
            // which is built from a parsed local day.
            DateTime msgDate = msg.Date.LocalTime;
            if (op == MailRuleCondition.Operators.Is)
            {
                if (msgDate >= startOfDay && msgDate <= endOfDay)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.IsNot)
            {
                if (msgDate < startOfDay || msgDate > endOfDay)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.Before)
            {
                if (msgDate < startOfDay)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.Past)
            {
                if (msgDate > endOfDay)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Same day-window test for a stored Email, but mail.Date is used as stored, with no
        /// conversion to local time.
        /// </summary>
        private static bool checkDateCondition(Email mail, MailRuleCondition.Operators op, object val)
        {
            DateTime date;
            bool converted = DateTime.TryParse(val.ToString(), out date);
            if (converted == false)
            {
                date = DateTime.Now;
            }
            DateTime startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 1);
            DateTime endOfDay = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
            DateTime msgDate = mail.Date;
            if (op == MailRuleCondition.Operators.Is)
            {
                if (msgDate >= startOfDay && msgDate <= endOfDay)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.IsNot)
            {
                if (msgDate < startOfDay || msgDate > endOfDay)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.Before)
            {
                if (msgDate < startOfDay)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.Past)
            {
                if (msgDate > endOfDay)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Compares the message size in whole kilobytes with the condition value. The size comes
        /// from serializing the message with ToByteArray. Integer division by 1024 truncates, so
        /// 5000 bytes count as 4 KB: GreaterThan "4" is false and SmallerThan "5" is true. An
        /// unparsable value becomes 0, so SmallerThan never holds and GreaterThan holds for any
        /// message of at least 1024 bytes. Other operators return false.
        /// </summary>
        private static bool checkSizeCondition(MailMessage msg, MailRuleCondition.Operators op, object val)
        {
            bool converted;
            int valueInt;
            int msgSize = (msg.ToByteArray()).Length;
            msgSize /= 1024;
            converted = int.TryParse(val.ToString(), out valueInt);
            if (converted == false)
            {
                valueInt = 0;
            }
            if (op == MailRuleCondition.Operators.SmallerThan)
            {
                if (msgSize < valueInt)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.GreaterThan)
            {
                if (msgSize > valueInt)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        private static bool checkSizeCondition(Email mail, MailRuleCondition.Operators op, object val)
        {
            bool converted;
            int valueInt;
            // The stored Size is converted to int and then divided by 1024 exactly as in the
            // MailMessage overload.
            int msgSize = Convert.ToInt32(mail.Size);
            msgSize /= 1024;
            converted = int.TryParse(val.ToString(), out valueInt);
            if (converted == false)
            {
                valueInt = 0;
            }
            if (op == MailRuleCondition.Operators.SmallerThan)
            {
                if (msgSize < valueInt)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.GreaterThan)
            {
                if (msgSize > valueInt)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Yes holds when the message has at least one attachment and No when it has none; any
        /// other operator returns false.
        /// </summary>
        private static bool checkHasAttachmentCondition(MailMessage msg, MailRuleCondition.Operators op)
        {
            if (op == MailRuleCondition.Operators.Yes)
            {
                if (msg.Attachments.Count > 0)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.No)
            {
                if (msg.Attachments.Count > 0)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the stored HasAttachment flag instead of counting attachments, with the same
        /// Yes/No/other rules.
        /// </summary>
        private static bool checkHasAttachmentCondition(Email mail, MailRuleCondition.Operators op)
        {
            if (op == MailRuleCondition.Operators.Yes)
            {
                if (mail.HasAttachment == true)
                {
                    return true;
                }
                return false;
            }
            else if (op == MailRuleCondition.Operators.No)
            {
                if (mail.HasAttachment == true)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the action value as a numeric folder id and looks up that folder. Int32.Parse
        /// throws on a non-numeric value, and nothing here catches it.
        /// </summary>
        internal static MailFolder getTargetFolder(MailRuleAction action)
        {
            int id = Int32.Parse(action.Value.ToString());
            return DataHandling.getFolderById(id);
        }
        /// <summary>
        /// Forwards a parsed message by changing the caller's MailMessage object in place. It
        /// clears To and From, sets From to the account address and To to the action's address, and
        /// prefixes the subject with "FWD: ". The result is saved as a new .eml in the account's
        /// mail directory and registered as an Email in the outbox folder. An address that fails
        /// IsValidEmail makes the method return without changes. Other failures are logged and
        /// swallowed, so the caller gets no error.
        /// </summary>
        internal static void doFwdAction(MailMessage msg, MailAccount acc, MailRuleAction action)
        {
            try
            {
                string fwdAddress = action.Value.ToString();
                if (Utility.IsValidEmail(fwdAddress) == false)
                {
                    return;
                }
                msg.To.Clear();
                msg.From.Clear();
                MailAddress myAddress = new MailAddress(acc.MailAddress);
                MailAddress forwardAddress = new MailAddress(fwdAddress);
                msg.From.Add(myAddress);
                msg.To.Add(forwardAddress);
                msg.Subject = "FWD: " + msg.Subject;
                // The account id is padded to at least two digits: account 7 gives "07_<guid>.eml"
                // and account 123 gives "123_<guid>.eml". The GUID keeps repeated forwards from
                // overwriting each other.
                String msgFilename = String.Format("{0}_{1}.eml", String.Format("{0:00}", acc.AccountId), Guid.NewGuid());
                String fullpath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
                fullpath = Path.Combine(fullpath, msgFilename);
                // The file must be written before ReadFromfile, because the outbox Email is built
                // from the saved file rather than from the in-memory message.
                msg.Save(fullpath);
                MailFolder outbox = DataHandling.getOutboxFolder();
                Email em = new Email();
                em.ReadFromfile(fullpath, msgFilename, acc.AccountId, outbox.FolderID);
                em.Create(EmailApp.Instance.DataAccess, true);
            }
            catch (Exception out_ex)
            {
                Tracer.Instance.WriteLine("MailReceiver_doFWDAction(): " + out_ex.Message, Tracer.MessageTypes.Exception);
            }
        }
        /// <summary>
        /// Forwards a stored mail. Its .eml is located by mail.Filename in the account's directory.
        /// If that file does not exist, it is first fetched from the server through imap into that
        /// path. It is then loaded into a fresh MailMessage and readdressed as in the other
        /// overload. The result is saved under a new name, so the stored mail's own file is not
        /// rewritten. The IMAP session is only used when the local file is missing.
        /// </summary>
        internal static void doFwdAction(Email mail, MailAccount acc, MailRuleAction action, Imap imap)
        {
            try
            {
                string fwdAddress = action.Value.ToString();
                if (Utility.IsValidEmail(fwdAddress) == false)
                {
                    return;
                }
                string fullPath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
                fullPath = Path.Combine(fullPath, mail.Filename);
                if (File.Exists(fullPath) == false)
                {
                    imap.GetMessage(mail.EmailIdServer, fullPath);
                }
                MailMessage msg = new MailMessage();
                msg.Load(fullPath);
                msg.To.Clear();
                msg.From.Clear();
                MailAddress myAddress = new MailAddress(acc.MailAddress);
                MailAddress forwardAddress = new MailAddress(fwdAddress);
                msg.From.Add(myAddress);
                msg.To.Add(forwardAddress);
                msg.Subject = "FWD: " + msg.Subject;
                String msgFilename = String.Format("{0}_{1}.eml", String.Format("{0:00}", acc.AccountId), Guid.NewGuid());
                // fullPath is reused to point at the new forward file; the loaded source path is
                // no longer needed after Load.
                fullPath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
                fullPath = Path.Combine(fullPath, msgFilename);
                msg.Save(fullPath);
                MailFolder outbox = DataHandling.getOutboxFolder();
                Email em = new Email();
                em.ReadFromfile(fullPath, msgFilename, acc.AccountId, outbox.FolderID);
                em.Create(EmailApp.Instance.DataAccess, true);
            }
            catch (Exception out_ex)
            {
                Tracer.Instance.WriteLine("MailReceiver_doFWDAction(): " + out_ex.Message, Tracer.MessageTypes.Exception);
            }
        }
        /// <summary>
        /// Updates only the database read status through MailCentral; no IMAP flag is set by this
        /// overload.
        /// </summary>
        internal static void doMarkReadAction(Email mail)
        {
            MailCentral.Instance.SetReadStatus_DB(mail.AccountId, mail.FolderId, mail.EmailId, false);
        }
        /// <summary>
        /// Batch variant. Only mails with Status equal to 1 are collected by server id, and each is
        /// updated in the database as it is collected. A single SetMessageFlags call then adds the
        /// Seen flag on the server. Because the database updates come first, an exception from the
        /// IMAP call leaves them in place; the exception is only logged.
        /// </summary>
        internal static void doMarkReadAction(List<Email> mailsToRead, MailFolder folder, Imap myImap)
        {
            try
            {
                ImapMessageSet msgSetToSetRead = new ImapMessageSet();
                foreach (Email mail in mailsToRead)
                {
                    if (mail.Status == 1)
                    {
                        msgSetToSetRead.Add(mail.EmailIdServer);
                        MailCentral.Instance.SetReadStatus_DB(mail.AccountId, mail.FolderId, mail.EmailId, false);
                    }
                }
                myImap.SetMessageFlags(msgSetToSetRead, ImapFlagAction.Add, ImapMessageFlags.Seen);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("RulesHandling_doMarkreadAction_Imap(): " + ex.Message, Tracer.MessageTypes.Exception);
            }
        }
        /// <summary>
        /// Returns the action value as a category number; Int32.Parse throws on a non-numeric
        /// value, and the exception is not caught here.
        /// </summary>
        internal static int getCategory(MailRuleAction action)
        {
            int id = Int32.Parse(action.Value.ToString());
            return id;
        }
        /// <summary>
        /// Sets the category in the database only. A non-numeric action value throws from
        /// Int32.Parse before any update.
        /// </summary>
        internal static void doCategorizeAction(Email mail, MailRuleAction action)
        {
            int category = Int32.Parse(action.Value.ToString());
            EmailApp.Instance.DataAccess.setCategory(mail.EmailId, category);
        }
        /// <summary>
        /// Batch variant. Every mail in the list is collected by server id and gets the category in
        /// the database, with no status filter. The category number is added as an IMAP keyword
        /// only when the current folder's PermanentFlags include Keywords. Otherwise the change
        /// exists only in the database. Exceptions are logged and swallowed.
        /// </summary>
        internal static void doCategorizeAction(List<Email> mailsToCat, int cat, MailFolder folder, Imap myImap)
        {
            try
            {
                ImapMessageSet msgSetCat = new ImapMessageSet();
                foreach (Email mail in mailsToCat)
                {
                    msgSetCat.Add(mail.EmailIdServer);
                    EmailApp.Instance.DataAccess.setCategory(mail.EmailId, cat);
                }
                if ((myImap.CurrentFolder.PermanentFlags & ImapMessageFlags.Keywords) != 0)
                {
                    myImap.SetMessageFlags(msgSetCat, ImapFlagAction.Add, ImapMessageFlags.Keywords, new string[] {cat.ToString()});
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("RulesHandling_doCategorizeAction_Imap(): " + ex.Message, Tracer.MessageTypes.Exception);
            }
        }
        /// <summary>
        /// Copies a stored mail's .eml within the account directory under
        /// "&lt;AccountId&gt;_&lt;guid&gt;.eml". This name has no zero padding, so account 7 gives
        /// "7_&lt;guid&gt;.eml". The new Email is read with the source mail's folder id, and the
        /// target folder's id goes into OrgFolderId before Create stores it. A missing source file
        /// makes File.Copy throw; that is logged and nothing is created.
        /// </summary>
        internal static void doCopyAction(Email mail, MailAccount acc, MailFolder copyFolder)
        {
            try
            {
                String sourcePath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
                sourcePath = Path.Combine(sourcePath, mail.Filename);
                String filename = acc.AccountId + "_" + Guid.NewGuid() + ".eml";
                String path = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
                path = Path.Combine(path, filename);
                File.Copy(sourcePath, path);
                Email email = new Email();
                email.ReadFromfile(path, filename, acc.AccountId, mail.FolderId);
                email.OrgFolderId = copyFolder.FolderID;
                email.Create(EmailApp.Instance.DataAccess, true);
            }
            catch (Exception out_ex)
            {
                Tracer.Instance.WriteLine("RulesHandling_DoCopyAction(): " + out_ex.Message, Tracer.MessageTypes.Exception);
            }
        }
        /// <summary>
        /// Delegates the move to DataHandling.MoveMail and only logs any exception, so a failed
        /// move leaves the caller unaware.
        /// </summary>
        internal static void doMoveAction(int targetFolderId, Email mail)
        {
            try
            {
                DataHandling.MoveMail(targetFolderId, mail);

            }
            catch (Exception out_ex)
            {
                Tracer.Instance.WriteLine("RulesHandling_DoMoveAction(): " + out_ex.Message, Tracer.MessageTypes.Exception);
            }
        }
    }
}
