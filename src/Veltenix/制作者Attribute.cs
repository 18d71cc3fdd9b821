/*
 * Custom attribute that keeps the constructor's string array in a private field.
 */
using System;

namespace Veltenix
{
	internal class 制作者Attribute : Attribute
	{
		private string[] _creators;

		public 制作者Attribute(string[] creators)
		{
			_creators = creators;
		}
	}
}
