/*
 * Holds mail sorted into five categories, each a MailData list that starts empty rather than null.
 */
using System.Collections.Generic;

public class MailResp { 
	public List<MailData> systems = new List<MailData>(); 
	public List<MailData> cups = new List<MailData>(); 
	public List<MailData> ranks = new List<MailData>(); 
	public List<MailData> friends = new List<MailData>(); 
	public List<MailData> stars = new List<MailData>(); 
}
