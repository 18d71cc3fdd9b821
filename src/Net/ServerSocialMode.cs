namespace Terraria.Net
{
	/// <summary>
	/// Specifies the social mode of a server.
	/// </summary>
	public enum ServerSocialMode
	{
		/// <summary>
		/// Value 0, so an unset or default field reads as None.
		/// </summary>
		None,
		InviteOnly,
		FriendsOnly
	}
}
