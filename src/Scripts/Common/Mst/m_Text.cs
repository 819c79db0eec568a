/*
 * Master row holding a text entry as a list of strings.
 */
using System.Collections.Generic;

public class m_Text
{
	public List<string> text;
}
