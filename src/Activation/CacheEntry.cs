/*
 * Holds a keyed content string with its creation and expiry times, exposing them through read-only
 * properties while the backing fields stay writable inside the assembly.
 */
using System;
using System.Collections;

namespace Activation
{
	internal class CacheEntry
	{
		internal string ContentValue;
		internal DateTime CreatedAt;
		internal DateTime ExpiresAt;
		internal string KeyValue;
		internal Hashtable MetadataTable;

		internal CacheEntry(string keyValue, DateTime createdAt, DateTime expiresAt)
		{
			this.KeyValue=keyValue;
			this.CreatedAt=createdAt;
			this.ExpiresAt=expiresAt;
		}

		public string Content
		{
			get { return ContentValue; }
		}

		public DateTime Created
		{
			get { return CreatedAt; }
		}

		public DateTime Expires
		{
			get { return ExpiresAt; }
		}

		public string Key
		{
			get { return KeyValue; }
		}

		public IDictionary Metadata
		{
			// Creates the table on first read so callers can add entries through the returned
			// dictionary; HasMetadata checks the field directly and so avoids that allocation.
			get
			{
				if(MetadataTable==null)
				{
					MetadataTable=new Hashtable();
				}
				return MetadataTable;
			}
		}

		internal bool HasMetadata
		{
			get
			{
				if(MetadataTable!=null)
				{
					return MetadataTable.Count>0;
				}
				return false;
			}
		}
	}
}
