/*
 * Keeps a signature block in the mail body editor in step with the chosen signature or account. It
 * also turns outgoing HTML image tags into cid references with matching linked PNG resources and
 * wraps bare URLs in anchors. Other parts switch the body between plain and HTML editing, fill
 * recipients from the contact picker, and tie the spell checker's language list and dictionaries
 * to the user's local settings. In rich text a signature sits between the literal markers [SIG]
 * and [\SIG], which are unhidden for searching and hidden again afterwards; in plain text it is
 * found by its stripped text alone. createCidUris and getLinkedRes derive an image's name the same
 * way, from the src file name without its extension, so the cid in the rewritten tag and the
 * ContentId of the linked resource agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraRichEdit;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraSpellChecker;
using System.Collections;
using System.Data;
using System.IO;
using DevExpress.XtraRichEdit.API.Native;
using System.Text.RegularExpressions;
using EmailModule;
using EmailModule.EmailDB.BLL;
using Rebex.Mail;
using Rebex.Mime.Headers;
using BLL.Trace;

namespace EmailModule
{
	public partial class MailDetail : RibbonForm
	{
		#region Signature
		/// <summary>
		/// Changes the signature of an email    
		/// </summary>
		/// <param name="oldSigId">Older signature</param>
		/// <param name="newSigId">Newer signature</param>
		private void changeSignature(int oldSigId, int newSigId)
		{
			// The markers are literal text, searched case-sensitively; the end marker is [\SIG]
			// with a backslash, escaped in the C# literal.
			string startTag = "[SIG]";
			string endTag = "[\\SIG]";

			// All edits run in one update batch that the finally block ends even if a lookup or
			// RTF insert throws; exceptions are not caught here, so they reach the caller.
			richEditControl1.Document.BeginUpdate();

			try
			{
				// Plain text has no hidden markers, so the old signature is found by matching its
				// text, while rich text relies on the marker pair; an id of -1 is treated as no
				// signature in both branches.
				if (isPlainText)
				{
					//plain
					if (oldSigId != -1 && newSigId != -1)
					{
						//deletedSig and new sig both exists so replacesig
						EmailModule.EmailDB.BLL.Signature oldSig = EmailModule.EmailDB.BLL.DataHandling.getSignatureById(oldSigId);
						EmailModule.EmailDB.BLL.Signature newSig = EmailModule.EmailDB.BLL.DataHandling.getSignatureById(newSigId);

						// A throwaway RichEditControl converts the stored RTF signature to plain
						// text so it can be compared with the body's text.
						RichEditControl oldReoCont = new RichEditControl();
						oldReoCont.Document.InsertRtfText(oldReoCont.Document.Range.Start, oldSig.Content);

						string oldSigText = oldReoCont.Document.GetText(oldReoCont.Document.Range);
						// Markers inside the signature text are removed and whitespace trimmed, so
						// only the visible words are compared.
						oldSigText = oldSigText.Replace(startTag, "");
						oldSigText = oldSigText.Replace(endTag, "");
						oldSigText = oldSigText.Trim();

						RichEditControl newReoCont = new RichEditControl();
						newReoCont.Document.InsertRtfText(newReoCont.Document.Range.Start, newSig.Content);

						string newSigText = newReoCont.Document.GetText(newReoCont.Document.Range);
						newSigText = newSigText.Replace(startTag, "");
						newSigText = newSigText.Replace(endTag, "");
						newSigText = newSigText.Trim();

						string allText = richEditControl1.Document.GetText(richEditControl1.Document.Range);
						// Lines holding a single space between line breaks are normalised to empty
						// lines before searching, so the comparison is not thrown off by them.
						allText = allText.Replace("\r\n \r\n", "\r\n\r\n");

						// If the old signature text is not in the body, for example because the
						// user edited it, nothing changes; only the first occurrence is replaced.
						if (allText.Contains(oldSigText))
						{
							int indexOfOldSig = allText.IndexOf(oldSigText);
							// firstHalf stops one character before the match, so the character
							// directly in front of the old signature is removed too; e.g. body
							// "Hi\nSIG" with the signature at index 3 keeps "Hi" (indexes 0..1).
							// Math.Max keeps the length at zero when the signature starts the
							// body.
							string firstHalf = allText.Substring(0, Math.Max(0, indexOfOldSig - 1));
							string secondHalf = allText.Substring(indexOfOldSig + oldSigText.Length);

							string newTotalTextString = firstHalf + newSigText + secondHalf;

							// The body is rebuilt as a single plain string: everything is deleted,
							// then the joined text is inserted at the start.
							richEditControl1.Document.Delete(richEditControl1.Document.Range);
							richEditControl1.Document.InsertText(richEditControl1.Document.Range.Start, newTotalTextString);
						}
					}
					else if (newSigId != -1)
					{
						// With no previous signature, the new signature text is appended directly
						// after the body with no separator added.
						EmailModule.EmailDB.BLL.Signature newSig = EmailModule.EmailDB.BLL.DataHandling.getSignatureById(newSigId);

						RichEditControl oldReoCont = new RichEditControl();
						oldReoCont.Document.InsertRtfText(oldReoCont.Document.Range.Start, newSig.Content);

						string newSigText = oldReoCont.Document.GetText(oldReoCont.Document.Range);
						newSigText = newSigText.Replace(startTag, "");
						newSigText = newSigText.Replace(endTag, "");
						newSigText = newSigText.Trim();

						string allText = richEditControl1.Document.GetText(richEditControl1.Document.Range);
						allText = allText.Replace("\r\n \r\n", "\r\n\r\n");
						string newTotalTextString = allText + newSigText;

						richEditControl1.Document.Delete(richEditControl1.Document.Range);
						richEditControl1.Document.InsertText(richEditControl1.Document.Range.Start, newTotalTextString);
					}
				}
				else
				{
					// The rich-text branch never reads oldSigId, because the marker pair locates
					// whatever signature is present; with newSigId -1 nothing changes.
					if (newSigId != -1)
					{

						EmailModule.EmailDB.BLL.Signature sig = EmailModule.EmailDB.BLL.DataHandling.getSignatureById(newSigId);

						CharacterProperties cp2 = richEditControl1.Document.BeginUpdateCharacters(richEditControl1.Document.Range);
						// The whole document is unhidden before the markers are searched, and only
						// the two markers are hidden again at the end, so any other hidden text in
						// the body stays visible afterwards.
						cp2.Hidden = false;
						richEditControl1.Document.EndUpdateCharacters(cp2);

						DocumentRange[] allStartTags = richEditControl1.Document.FindAll(startTag, SearchOptions.CaseSensitive);
						DocumentRange[] allTags = richEditControl1.Document.FindAll(endTag, SearchOptions.CaseSensitive);

						// Exactly one of each marker is required; none or duplicates fall through
						// to appending the signature at the end of the document.
						if (allStartTags.Length == 1 && allTags.Length == 1)
						{
							// The deletion spans from the start of [SIG] to the end of [\SIG],
							// markers included; e.g. [SIG] at 10 and [\SIG] ending at 40 gives a
							// 30-character range starting at 10.
							int startDelPos = allStartTags[0].Start.ToInt();
							int endDelPos = allTags[0].End.ToInt();
							int length = endDelPos - startDelPos;

							DocumentRange tobeDelRange = richEditControl1.Document.CreateRange(startDelPos++, length);

							richEditControl1.Document.Delete(tobeDelRange);
							// The new signature RTF goes in where the old block stood; the
							// searches below expect it to carry its own [SIG] and [\SIG] markers,
							// matching the plain-text path, which strips those markers from the
							// stored content.
							richEditControl1.Document.InsertRtfText(allStartTags[0].End, sig.Content);

							cp2 = richEditControl1.Document.BeginUpdateCharacters(richEditControl1.Document.Range);
							cp2.Hidden = false;
							richEditControl1.Document.EndUpdateCharacters(cp2);
							// The markers are searched again because the positions from before the
							// delete and insert no longer fit the document.
							allStartTags = richEditControl1.Document.FindAll(startTag, SearchOptions.CaseSensitive);
							allTags = richEditControl1.Document.FindAll(endTag, SearchOptions.CaseSensitive);

							// For a new mail everything after the end marker is deleted, so the
							// signature ends the body; e.g. a document ending at 120 with [\SIG]
							// ending at 100 loses its last 20 characters.
							if (currentAction == Actions.NewMail)
							{
								length = richEditControl1.Document.Range.End.ToInt() - allTags[0].End.ToInt();
								tobeDelRange = richEditControl1.Document.CreateRange(allTags[0].End.ToInt(), length);

								richEditControl1.Document.Delete(tobeDelRange);
							}

							// Only the marker text is hidden again; the signature content between
							// them stays visible.
							cp2 = richEditControl1.Document.BeginUpdateCharacters(allStartTags[0]);
							cp2.Hidden = true;
							richEditControl1.Document.EndUpdateCharacters(cp2);

							CharacterProperties cp3 = richEditControl1.Document.BeginUpdateCharacters(allTags[0]);
							cp3.Hidden = true;
							richEditControl1.Document.EndUpdateCharacters(cp3);
						}
						else
						{
							//unknown destination
							PasteTextAtCurrentPosition(sig.Content, richEditControl1.Document.Range.End);
						}
					}
				}
			}
			finally
			{
				richEditControl1.Document.EndUpdate();
			}
		}

		/// <summary>
		/// Removes the signature content between the signature tags when the sender account changes
		/// </summary>
		/// <param name="oldAcc">Previous account</param>
		/// <param name="newAcc">New account</param>
		private void deleteSignature(EmailModule.EmailDB.BLL.MailAccount oldAcc,
			EmailModule.EmailDB.BLL.MailAccount newAcc)
		{
			// Unlike changeSignature, this overload keeps both markers and deletes only the text
			// between them, leaving an empty marker pair in place.
			string startTag = "[SIG]";
			string endTag = "[\\SIG]";

			// The accounts are only null-checked and not otherwise read; plain-text bodies are
			// left unchanged.
			if (oldAcc != null && newAcc != null)
			{
				try
				{
					richEditControl1.Document.BeginUpdate();

					//only for Rtf
					if (!isPlainText)
					{
						CharacterProperties cp = richEditControl1.Document.BeginUpdateCharacters(richEditControl1.Document.Range);
						cp.Hidden = false;
						richEditControl1.Document.EndUpdateCharacters(cp);

						DocumentRange[] allStartTags = richEditControl1.Document.FindAll(startTag, SearchOptions.CaseSensitive);
						DocumentRange[] allTags = richEditControl1.Document.FindAll(endTag, SearchOptions.CaseSensitive);

						if (allStartTags.Length == 1 && allTags.Length == 1)
						{
							// The length runs from the end of [SIG] to the start of [\SIG]; e.g.
							// [SIG] ending at 15 and [\SIG] starting at 42 deletes 27 characters
							// and keeps both markers.
							int length = allTags[0].Start.ToInt() - allStartTags[0].End.ToInt();
							DocumentRange tobeDelRange = richEditControl1.Document.CreateRange(allStartTags[0].End.ToInt(), length);

							richEditControl1.Document.Delete(tobeDelRange);

							// Both markers are hidden again around the now empty signature slot.
							CharacterProperties cp2 = richEditControl1.Document.BeginUpdateCharacters(allStartTags[0]);
							cp2.Hidden = true;
							richEditControl1.Document.EndUpdateCharacters(cp2);

							CharacterProperties cp3 = richEditControl1.Document.BeginUpdateCharacters(allTags[0]);
							cp3.Hidden = true;
							richEditControl1.Document.EndUpdateCharacters(cp3);
						}
					}
				}
				catch (Exception ex)
				{
					Tracer.Instance.WriteLine("MailDetail_deleteSig(): " + ex.Message, Tracer.MessageTypes.ERROR);
				}
				finally
				{
					// EndUpdate runs after an exception too, so the document leaves update mode.
					// Errors are only traced.
					richEditControl1.Document.EndUpdate();
				}
			}
		}


		/// <summary>
		/// Deletes signature for plain text mails or when is not possible otherwise for rich text mails.
		/// (When the assigned text was changed)
		/// </summary>
		/// <param name="oldSigId">Id of the signature to remove</param>
		private void deleteSignature(int oldSigId)
		{
			string startTag = "[SIG]";
			string endTag = "[\\SIG]";

			// Unlike changeSignature, errors here are caught and traced rather than passed to the
			// caller.
			try
			{
				richEditControl1.Document.BeginUpdate();

				if (isPlainText)
				{
					// In plain text an oldSigId of -1 means there is nothing to remove.
					if (oldSigId != -1)
					{
						EmailModule.EmailDB.BLL.Signature oldSig = EmailModule.EmailDB.BLL.DataHandling.getSignatureById(oldSigId);

						RichEditControl oldReoCont = new RichEditControl();
						oldReoCont.Document.InsertRtfText(oldReoCont.Document.Range.Start, oldSig.Content);

						string oldSigText = oldReoCont.Document.GetText(oldReoCont.Document.Range);
						oldSigText = oldSigText.Replace(startTag, "");
						oldSigText = oldSigText.Replace(endTag, "");
						oldSigText = oldSigText.Trim();

						string allText = richEditControl1.Document.GetText(richEditControl1.Document.Range);
						allText = allText.Replace("\r\n \r\n", "\r\n\r\n");

						if (allText.Contains(oldSigText))
						{
							int indexOfOldSig = allText.IndexOf(oldSigText);
							// This is the same split as in changeSignature: the character just
							// before the old signature is dropped as well, and the remaining text
							// is joined back together.
							string firstHalf = allText.Substring(0, Math.Max(0, indexOfOldSig - 1));
							string secondHalf = allText.Substring(indexOfOldSig + oldSigText.Length);

							string newTotalTextString = firstHalf + secondHalf;

							richEditControl1.Document.Delete(richEditControl1.Document.Range);
							richEditControl1.Document.InsertText(richEditControl1.Document.Range.Start, newTotalTextString);
						}
					}
				}
				else
				{
					// The rich-text branch ignores oldSigId and empties whatever lies between the
					// single marker pair, the same as the account overload.
					CharacterProperties cp = richEditControl1.Document.BeginUpdateCharacters(richEditControl1.Document.Range);
					cp.Hidden = false;
					richEditControl1.Document.EndUpdateCharacters(cp);

					DocumentRange[] allStartTags = richEditControl1.Document.FindAll(startTag, SearchOptions.CaseSensitive);
					DocumentRange[] allTags = richEditControl1.Document.FindAll(endTag, SearchOptions.CaseSensitive);

					if (allStartTags.Length == 1 && allTags.Length == 1)
					{
						int length = allTags[0].Start.ToInt() - allStartTags[0].End.ToInt();
						DocumentRange tobeDelRange = richEditControl1.Document.CreateRange(allStartTags[0].End.ToInt(), length);

						richEditControl1.Document.Delete(tobeDelRange);

						CharacterProperties cp2 = richEditControl1.Document.BeginUpdateCharacters(allStartTags[0]);
						cp2.Hidden = true;
						richEditControl1.Document.EndUpdateCharacters(cp2);

						CharacterProperties cp3 = richEditControl1.Document.BeginUpdateCharacters(allTags[0]);
						cp3.Hidden = true;
						richEditControl1.Document.EndUpdateCharacters(cp3);
					}
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("MailDetail_deleteSig(): " + ex.Message, Tracer.MessageTypes.ERROR);
			}
			finally
			{
				richEditControl1.Document.EndUpdate();
			}
		}
		#endregion Signature


		#region create cid uri

		/// <summary>
		/// Returns the HTML with each img tag replaced by a cid reference and each URL wrapped in
		/// an anchor; any exception returns an empty string instead of the input.
		/// </summary>
		private string createCidUris(string plainHtml)
		{
			try
			{
				// plainHtml is rewritten during the scan; each tag starting with lowercase "<img"
				// is replaced in place, and Length is read again on every pass, so the scan
				// carries on from i over the new text.
				for (int i = 0; i < plainHtml.Length; i++)
				{
					if (plainHtml[i] == '<' && plainHtml[i + 1] == 'i' && plainHtml[i + 2] == 'm' && plainHtml[i + 3] == 'g')
					{
						// The tag runs from "<img" to the first following '>'; e.g. <img
						// src="a/b.png"> starting at 10 has '>' at 28, giving length 18 and a
						// 19-character tag.
						int indIMG = plainHtml.IndexOf('>', i);

						int length = indIMG - i;

						string strpart1 = plainHtml.Substring(0, i);
						string strpart2 = plainHtml.Substring(indIMG + 1);

						string strTostrip = plainHtml.Substring(i, length + 1);

						// When createCIDImageTag finds no src= it returns an empty string, so the
						// img tag is simply removed.
						plainHtml = strpart1 + createCIDImageTag(strTostrip) + strpart2;
					}
				}


				#region UriCreation

				// A whole anchor already in the markup is matched too, so its href and text are
				// copied as they are.
				Regex pattern2 = new Regex(@"(?is:<a\s.*?</a>)|(((mailto\:|(news|(ht|f)tp(s?))\://){1}|www{1})[^\s<]+)");
				StringBuilder builder = new StringBuilder();
				Match match = pattern2.Match(plainHtml);
				int offset = 0;
				string href = "";
				while (match.Success)
				{
					int index = match.Index;
					int length = index - offset;

					builder.Append(plainHtml.Substring(offset, length)); // Append the text leading up to the match

					if (match.ToString().StartsWith("www"))
					{
						href = "http://" + match.ToString();
					}
					else
					{
						href = match.ToString();
					}

					// URLs starting with the W3C address are copied unchanged, so DOCTYPE and
					// namespace URLs in the markup are not turned into anchors; so are existing anchors.
					if (!match.ToString().StartsWith(@"http://www.w3.org") && !match.ToString().StartsWith("<"))
					{
						builder.Append(@"<a href=""" + href + @""">" + href + @"</a>");
					}
					else
					{
						builder.Append(match.ToString());
					}

					offset = index + match.Length; // Update the offset

					match = match.NextMatch(); // Try to find the next match
				}

				builder.Append(plainHtml.Substring(offset)); // Append the remainder of the string

				return builder.ToString();


				#endregion UriCreation
			}
			catch (Exception)
			{
				return "";
			}
		}


		/// <summary>
		/// Builds &lt;img src='cid:NAME'&gt; from the last path segment of a double-quoted src,
		/// minus its extension; e.g. src="files/logo.png" gives cid:logo. Other attributes are not
		/// carried over. If several src= occur the last one wins, and with none the result is
		/// empty.
		/// </summary>
		private string createCIDImageTag(string urlImageTag)
		{
			string cidImageTag = "";
			try
			{
				for (int i = 0; i < urlImageTag.Length; i++)
				{
					if (urlImageTag[i] == 's' && urlImageTag[i + 1] == 'r' && urlImageTag[i + 2] == 'c' && urlImageTag[i + 3] == '=')
					{
						// Searching from i+5 steps past src=" to find the closing double quote.
						int indexQuote2 = urlImageTag.IndexOf('\"', i + 5);

						int length = indexQuote2 - i;

						string strpart1 = urlImageTag.Substring(i, length + 1);

						int indexOfLastslash = strpart1.LastIndexOf('/');

						string Pathpart = strpart1.Substring(indexOfLastslash + 1);
						Pathpart = Pathpart.Remove(Pathpart.Length - 1, 1);

						int indexOfDot = Pathpart.LastIndexOf('.');
						string strHelperImageName_Nodot = Pathpart.Substring(0, indexOfDot);

						cidImageTag = "<img src='cid:" + strHelperImageName_Nodot + "'>";
					}
				}

				return cidImageTag;
			}
			catch (Exception err)
			{
				Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.ERROR);
				return "";
			}
		}

		/// <summary>
		/// Collects one PNG LinkedResource per img tag, each read from the _files folder under the
		/// mail temp directory and given the image's base name as ContentId. It reads double-quoted
		/// src paths, so it works on the HTML as it was before createCidUris rewrote the tags.
		/// Every resource gets a .png path and the image/png type whatever the src extension was.
		/// </summary>
		private LinkedResourceCollection getLinkedRes(string plainHtml)
		{
			LinkedResourceCollection linkedRes = new LinkedResourceCollection();

			for (int i = 0; i < plainHtml.Length; i++)
			{
				// The try sits inside the loop, so a failing tag is traced and the scan moves on
				// instead of abandoning the whole collection.
				try
				{
					if (plainHtml[i] == '<' && plainHtml[i + 1] == 'i' && plainHtml[i + 2] == 'm' && plainHtml[i + 3] == 'g')
					{
						int indIMG = plainHtml.IndexOf('>', i);

						int length = indIMG - i;

						string strTostrip = plainHtml.Substring(i, length + 1);

						string strTofile = getImageNameNoEx(strTostrip);

						// Tags without a usable src give an empty name and are skipped.
						if (strTofile != "")
						{
							string dirFiles = Path.Combine(EmailApp.Instance.MailTemp, "_files");
							string pathToResource = Path.Combine(dirFiles, strTofile + ".png");
							LinkedResource res = new LinkedResource(pathToResource, "image/png");
							res.ContentId = (MessageId)strTofile;

							linkedRes.Add(res);
						}
					}
				}
				catch (Exception ex)
				{
					Tracer.Instance.WriteLine("MailDetail_getlinkedRes: " + ex.Message, Tracer.MessageTypes.ERROR);
				}
			}

			return linkedRes;
		}

		/// <summary>
		/// Uses the same name extraction as createCIDImageTag, but returns the bare name of the
		/// first src= found; no src, or any exception, gives an empty string.
		/// </summary>
		private static string getImageNameNoEx(string urlImageTag)
		{
			string cidImageTag = "";
			try
			{
				for (int i = 0; i < urlImageTag.Length; i++)
				{

					if (urlImageTag[i] == 's' && urlImageTag[i + 1] == 'r' && urlImageTag[i + 2] == 'c' && urlImageTag[i + 3] == '=')
					{
						int indexQuote2 = urlImageTag.IndexOf('\"', i + 5);

						int length = indexQuote2 - i;

						string strpart1 = urlImageTag.Substring(i, length + 1);

						int indexOfLastslash = strpart1.LastIndexOf('/');

						string Pathpart = strpart1.Substring(indexOfLastslash + 1);
						Pathpart = Pathpart.Remove(Pathpart.Length - 1, 1);

						int indexOfDot = Pathpart.LastIndexOf('.');
						string strHelperImageName_Nodot = Pathpart.Substring(0, indexOfDot);

						return strHelperImageName_Nodot;
					}
				}

				return cidImageTag;
			}
			catch
			{
				return "";
			}
		}

		#endregion create cid uri


		#region Funcs


		/// <summary>
		/// Switches the editor to plain text. It hides the font, paragraph and illustration ribbon
		/// groups, replaces the document with its HTML stripped to text, and reapplies the default
		/// font and page layout inside one update batch.
		/// </summary>
		private void disableHtml()
		{
			fontRibbonPageGroup1.Visible = false;
			paragraphRibbonPageGroup2.Visible = false;
			illustrationsRibbonPageGroup2.Visible = false;

			richEditControl1.Document.BeginUpdate();

			richEditControl1.Document.Text = Utility.StripHtml(richEditControl1.Document.HtmlText);

			setDefaultFontLayout();
			setDefaultPageLayout();

			richEditControl1.Document.EndUpdate();
		}

		/// <summary>
		/// Only shows the ribbon groups again; it does not restore formatting to a body that was
		/// already stripped.
		/// </summary>
		private void enableHtml()
		{
			fontRibbonPageGroup1.Visible = true;
			paragraphRibbonPageGroup2.Visible = true;
			illustrationsRibbonPageGroup2.Visible = true;
		}

		/// <summary>
		/// Resets the whole document to the configured font name and size, black on white, with no
		/// emphasis, left-aligned and with zero indents.
		/// </summary>
		private void setDefaultFontLayout()
		{
			CharacterProperties cp = richEditControl1.Document.BeginUpdateCharacters(richEditControl1.Document.Range);
			cp.FontName = userLocalConfig.HtmlFontName;
			cp.FontSize = userLocalConfig.HtmlFontSize;
			cp.Bold = false;
			cp.Italic = false;
			cp.Strikeout = StrikeoutType.None;
			cp.Subscript = false;
			cp.Superscript = false;
			cp.Underline = UnderlineType.None;
			cp.ForeColor = System.Drawing.Color.Black;
			cp.BackColor = System.Drawing.Color.White;
			richEditControl1.Document.EndUpdateCharacters(cp);

			ParagraphProperties pp = richEditControl1.Document.BeginUpdateParagraphs(richEditControl1.Document.Range);
			pp.Alignment = ParagraphAlignment.Left;
			pp.LeftIndent = 0F;
			pp.RightIndent = 0F;
			richEditControl1.Document.EndUpdateParagraphs(pp);
		}

		/// <summary>
		/// Applies the same reset as the parameterless overload, but only to the first three
		/// characters, leaving the rest of the document as it is; with hasPrevMessage false it does
		/// nothing.
		/// </summary>
		private void setDefaultFontLayout(bool hasPrevMessage)
		{
			if (hasPrevMessage)
			{
				DocumentRange dr = richEditControl1.Document.CreateRange(0, 3);

				CharacterProperties cp = richEditControl1.Document.BeginUpdateCharacters(dr);
				cp.FontName = userLocalConfig.HtmlFontName;
				cp.FontSize = userLocalConfig.HtmlFontSize;
				cp.Bold = false;
				cp.Italic = false;
				cp.Strikeout = StrikeoutType.None;
				cp.Subscript = false;
				cp.Superscript = false;
				cp.Underline = UnderlineType.None;
				cp.ForeColor = System.Drawing.Color.Black;
				cp.BackColor = System.Drawing.Color.White;
				richEditControl1.Document.EndUpdateCharacters(cp);

				ParagraphProperties pp = richEditControl1.Document.BeginUpdateParagraphs(dr);
				pp.Alignment = ParagraphAlignment.Left;
				pp.LeftIndent = 0F;
				pp.RightIndent = 0F;
				richEditControl1.Document.EndUpdateParagraphs(pp);
			}
		}

		private void setDefaultPageLayout()
		{
			// The unit is switched to millimetres first, so the margin values below mean 15 mm;
			// only the first section is changed.
			richEditControl1.Document.Unit = DevExpress.XtraRichEdit.DocumentUnit.Millimeter;

			Section section1 = richEditControl1.Document.Sections[0];
			section1.Margins.Left = 15f;
			section1.Margins.Right = 15f;
			section1.Margins.Top = 15f;
			section1.Margins.Bottom = 15f;
		}
		#endregion Funcs


		#region Contact Picker
		/// <summary>
		/// On OK it either adds the chosen contact list's name to To and clears and disables CC and
		/// BCC, or adds each selected contact's address to To and enables them again; a cancelled
		/// dialog changes nothing.
		/// </summary>
		private void OpenContactPicker(Control anchor, bool showList)
		{

			ContactPicker myContactPicker = new ContactPicker(anchor, showList, false);
			if (myContactPicker.ShowDialog(this) == DialogResult.OK)
			{

				if (myContactPicker.SendToContactList)
				{
					emailAddressEditTo.AddContactList(myContactPicker.SelectedContactList.Name);
					emailAddressEditCC.ClearText();
					emailAddressEditBCC.ClearText();

					simpleButtonCC.Enabled = false;
					simpleButtonBCC.Enabled = false;
					emailAddressEditCC.Enabled = false;
					emailAddressEditBCC.Enabled = false;
				}
				else
					foreach (EmailContact selectedContact in myContactPicker.SelectedContacts)
					{
						// The enabling sits inside the loop, so when no contacts are selected, CC
						// and BCC keep their current state.
						emailAddressEditTo.AddAddress(selectedContact.Address);

						simpleButtonCC.Enabled = true;
						simpleButtonBCC.Enabled = true;
						emailAddressEditCC.Enabled = true;
						emailAddressEditBCC.Enabled = true;

					}
			}
		}
		
		/// <summary>
		/// Returns selected contacts in "To" field.
		/// </summary>
		private List<BLL.FolderContactItem> getContactsOfList()
		{
			// A null AddressList gives an empty result, and OIDs with no matching contact are left
			// out, so the list can be shorter than the OID set.
			EmailAddressList list = emailAddressEditTo.AddressList;
			List<BLL.FolderContactItem> recList = new List<BLL.FolderContactItem>();

			if (list != null)
			{
				// create list of FolderContactItems from contactOids in HashSet
				IEnumerable<BLL.FolderContactItem> ieFolderContact = BLL.App.Instance.GetContactsReadable();
				foreach (Guid oid in list.ContactOids)
				{
					// Each OID is looked up by a linear search over the readable contacts.
					BLL.FolderContactItem contact = ieFolderContact.Where(c => c.OID == oid).FirstOrDefault();

					if (contact != null)//sometimes the folderContacts are not refreshed immediately. somtimes the contact do not exist
						recList.Add(contact);
				}
			}

			return recList;
		}

		#endregion Contact Picker


		#region spellchecker
		/// <summary>
		/// Rebuilds the language combo from the loaded spell cultures and selects the culture saved
		/// in the user config. The check and live-check buttons are enabled only when there is more
		/// than one entry and a culture is selected. A null config skips everything.
		/// </summary>
		void Instance_SpellCulturesChanged(object sender, EventArgs e)
		{
			try
			{
				if (userLocalConfig == null)
					return;

				string spellConfigCult = userLocalConfig.SpellCheckCulture;

				// The count before the rebuild shows whether new cultures arrived, which the
				// fallback below depends on.
				int countBeforeChanged = repositoryItemComboBoxLanguage.Items.Count;
				repositoryItemComboBoxLanguage.Items.BeginUpdate();
				SpellCulture spellCulture = null;

				// If the cultures are not loaded, the old items are kept but EditValue is still
				// set to null below.
				if (SpellDictionaries.Instance.IsCulturesLoaded)
				{
					repositoryItemComboBoxLanguage.Items.Clear();
					//culture list from available dicts
					foreach (SpellCulture cult in SpellDictionaries.Instance.spellCultures)
					{
						repositoryItemComboBoxLanguage.Items.Add(cult);
						if (cult.Culture != null)
							if (cult.Culture.ToString() == spellConfigCult)
								spellCulture = cult;
					}
				}
				repositoryItemComboBoxLanguage.Items.EndUpdate();

				bbi_Language.EditValue = spellCulture;//settings

				//set Manually because was in previous version culture==System.Globalization.CultureInfo.CurrentCulture
				try
				{
					// Fallback: with no saved culture and a list that grew, the last loaded
					// culture is chosen; e.g. 1 item before and 4 after selects spellCultures[3].
					if (bbi_Language.EditValue as SpellCulture == null)
						if (string.IsNullOrEmpty(spellConfigCult))
							if (countBeforeChanged < repositoryItemComboBoxLanguage.Items.Count)
								bbi_Language.EditValue =
									SpellDictionaries.Instance.spellCultures[SpellDictionaries.Instance.spellCultures.Count - 1];
				}
				catch (Exception err)
				{
					Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.STATUS);
				}

				// With one entry or fewer, the language box is disabled as well; otherwise it
				// stays usable so a culture can still be picked.
				if (repositoryItemComboBoxLanguage.Items.Count <= 1 || bbi_Language.EditValue as SpellCulture == null)
				{
					bbi_check.Enabled = false;
					bbi_Language.Enabled = repositoryItemComboBoxLanguage.Items.Count > 1;
					bbi_liveCheck.Enabled = false;
				}
				else
				{
					bbi_check.Enabled = true;
					bbi_Language.Enabled = true;
					bbi_liveCheck.Enabled = true;
				}
			}
			catch (Exception err)
			{
				Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.ERROR);
			}
		}

		/// <summary>
		/// Rebuilds the checker's dictionaries. Each loaded dictionary whose culture string equals
		/// the configured culture is added, followed by a custom user dictionary for that culture,
		/// and then the checker's culture and mode are set.
		/// </summary>
		void Instance_DictionaryLoaded(object sender, EventArgs e)
		{
			try
			{
				if (userLocalConfig == null)
					return;

				// When called from another thread, the handler runs itself again on the UI thread
				// through Invoke, which waits for that call to finish.
				if (this.InvokeRequired)
					this.Invoke(new EventHandler(Instance_DictionaryLoaded), new object[] { sender, e });
				else
					if (SpellDictionaries.Instance.IsLoaded)
					{
						derChecker.Dictionaries.Clear();
						foreach (DataRow dr in SpellDictionaries.Instance.dtDictionaries.Rows)
						{
							DevExpress.XtraSpellChecker.SpellCheckerDictionaryBase dictionary =
								(DevExpress.XtraSpellChecker.SpellCheckerDictionaryBase)dr["DICT"];
							if (dictionary.Loaded && dictionary.Culture.ToString() == userLocalConfig.SpellCheckCulture)
							{
								derChecker.Dictionaries.Add(dictionary);

								//------------------------------------------------------------------------
								//begin ADD OWN CUSTOM DICT TO SELECTED CULTURE
								//------------------------------------------------------------------------
								string basePath =
									Directory.GetParent(BLL.App.DataDir).FullName;
								// Custom dictionaries live in Dictionaries/<culture> under the
								// parent folder of the data directory, as an alphabet file and a
								// word file.
								string dictPath = Path.Combine(basePath, "Dictionaries");
								string dictLangPath = Path.Combine(dictPath, dictionary.Culture.ToString());
								//path words
								string alphabetPath = Path.Combine(dictLangPath, "Alphabet.txt");
								//path dict
								string dictionaryPath = Path.Combine(dictLangPath, "Dictionary.dic");

								#region create dirs
								//dir not exist maybe you have deleted it or you have a new installation
								if (!Directory.Exists(dictLangPath))
								{
									// A missing culture folder is created together with two empty
									// files, so Load below finds both paths.
									Directory.CreateDirectory(dictLangPath);

									File.CreateText(alphabetPath).Close();
									File.CreateText(dictionaryPath).Close();
								}
								#endregion create dirs

								SpellCheckerCustomDictionary dictionaryCustom = new SpellCheckerCustomDictionary();
								dictionaryCustom.Culture = dictionary.Culture;
								dictionaryCustom.AlphabetPath = alphabetPath;
								dictionaryCustom.DictionaryPath = dictionaryPath;
								dictionaryCustom.Load();

								// The custom dictionary is added after the base dictionary of the
								// same culture.
								derChecker.Dictionaries.Add(dictionaryCustom);

								//------------------------------------------------------------------------
								//end ADD OWN CUSTOM DICT TO SELECTED CULTURE
								//------------------------------------------------------------------------
							}
						}

						//translate cultureName to cultureinfo
						if (userLocalConfig.SpellCheckCulture == "")
						{
							// With no configured culture the checker uses the invariant culture
							// and checks only on demand; otherwise the config chooses between
							// as-you-type and on-demand checking.
							derChecker.Culture = System.Globalization.CultureInfo.InvariantCulture;
							derChecker.SpellCheckMode = DevExpress.XtraSpellChecker.SpellCheckMode.OnDemand;
						}
						else
						{
							// An unknown culture name makes CultureInfo throw; the outer catch
							// traces it, while the dictionaries rebuilt above stay in place.
							derChecker.Culture = new System.Globalization.CultureInfo(userLocalConfig.SpellCheckCulture);
							derChecker.SpellCheckMode = (userLocalConfig.SpellCheckWhileTyping) ?
								DevExpress.XtraSpellChecker.SpellCheckMode.AsYouType :
								DevExpress.XtraSpellChecker.SpellCheckMode.OnDemand;
						}
					}
			}
			catch (Exception err)
			{
				Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.ERROR);
			}
		}
		#endregion spellchecker


		#region Events
		private void richEditControl1_Enter(object sender, EventArgs e)
		{
		}

		private void richEditControl1_Leave(object sender, EventArgs e)
		{
		}

		private void headerField_Enter(object sender, EventArgs e)
		{
			// While a header field has focus, the ribbon controller is detached from the body
			// editor, so its formatting commands do not act on the body; leaving the field
			// attaches it again.
			richEditBarController1.RichEditControl = null;
		}

		private void headerField_Leave(object sender, EventArgs e)
		{
			richEditBarController1.RichEditControl = this.richEditControl1;
		}
		#region spellchecker

		private void bbi_dicts_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				frmSpellDicts frmSD = new frmSpellDicts();
				frmSD.ShowDialog(this);
				// All dictionaries are reloaded after the dialog closes, and the first-check flag
				// is set whether or not anything was changed in the dialog.
				SpellDictionaries.Instance.LoadAllAsync();
				m_bFirstSpellCheckCompleted = true;
			}
			catch (Exception err)
			{
				Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.ERROR);
			}
		}

		private void bbi_liveCheck_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			try
			{
				// Only the config value is stored; the checker's mode is not changed here.
				userLocalConfig.SpellCheckWhileTyping = bbi_liveCheck.Checked;
			}
			catch (Exception err)
			{
				Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.ERROR);
			}
		}

		private void bbi_Language_EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// No selection, or one without a culture, saves an empty string, which
				// Instance_DictionaryLoaded treats as invariant culture with on-demand checking.
				if (bbi_Language.EditValue as SpellCulture == null || (bbi_Language.EditValue as SpellCulture).Culture == null)
					userLocalConfig.SpellCheckCulture = "";
				else
					userLocalConfig.SpellCheckCulture = (bbi_Language.EditValue as SpellCulture).Culture.ToString();
			}
			catch (Exception err)
			{
				Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.ERROR);
			}
		}
		private void bbi_check_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				// Runs a one-off check of the body with the Outlook-style dialog, whatever the
				// live-check mode is.
				derChecker.SpellingFormType = DevExpress.XtraSpellChecker.SpellingFormType.Outlook;
				derChecker.Check(richEditControl1);
			}
			catch (Exception err)
			{
				Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.ERROR);
			}
		}
		#endregion spellchecker

		private void emailAddressEditBCC_ActivateNextRequested(object sender, EventArgs e)
		{

			// Moving on from the BCC field puts focus on the subject.
			textEditSubject.Focus();

		}
		#endregion Events
	}
}
