/*
 * Custom attribute that keeps the constructor's single string in a private field.
 */
using System;

namespace Veltenix
{
	internal class 好有趣啊wwwAttribute : Attribute
	{
		private string _utterance;

		public 好有趣啊wwwAttribute(string utterance)
		{
			_utterance = utterance;
		}
	}
}
