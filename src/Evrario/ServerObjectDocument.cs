namespace Evrario
{
	/// <summary>
	/// Base for objects stored on the backend
	/// </summary>
	public class ServerObjectDocument
	{
		/// <summary>
		/// objectID is the key used for category and group lookups.
		/// </summary>
		public string objectID;
		public string objectType;
		public long deletedOn;
		public long createdOn;
		public long updatedOn;
		public bool isTempObject;
	}
}
