/*
 * Reads a gettext MO file from a Unity Resources TextAsset into a map from original to translated
 * strings. Init loads the bytes into a memory stream. The Messages getter parses the header and
 * both string tables on first read and caches the map. The magic number reveals the byte order,
 * and swap corrects every header and table value.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace Branono{
	
	public class MoParser : IDisposable
	{
		// The expected magic in the MO file.
		public  const uint MAGIC = 0x950412de;
		/// <summary>
		/// The magic read in reverse byte order, meaning the file's integers must be byte-swapped.
		/// </summary>
		public  const uint MAGIC_SWAPPED = 0xde120495;

		private bool         swappedBytes = false;
		
		private BinaryReader   reader;
		private Stream		   stream;
		private TextAsset	   moBytes;
		
		private Dictionary<string, string> messages;

		public MoParser()
		{
			
		}
		
		public MoParser(string filePath)
		{
			Init(filePath);
		}
		
		public Dictionary<string, string> Messages {
			get {
				if (messages == null && stream != null && reader != null) {

					uint magic = reader.ReadUInt32();
					
					// A wrong magic closes and drops the reader, so this read and later ones
					// return null.
					if (magic != MAGIC && magic != MAGIC_SWAPPED) {
						reader.Close();
						reader = null;
						return null;
					}
					
					swappedBytes = (magic == MAGIC_SWAPPED);
					
					reader.ReadUInt32(); // Revision.

					// After magic and revision the header holds the string count, the
					// original-table offset and the translation-table offset, then the hash size
					// and offset.
					uint numOfStrings = swap(reader.ReadUInt32());
					
					uint originalStringsOffset = swap(reader.ReadUInt32());
					
					uint translatedStringsOffset = swap(reader.ReadUInt32());

					reader.ReadUInt32(); // hashSize can be ignored.

					reader.ReadUInt32(); // hashOffset can be ignored.
					
					string[] orig = GetStrings(numOfStrings, originalStringsOffset);
					string[] trans = GetStrings(numOfStrings, translatedStringsOffset);
					
					Dictionary<string, string> dico = new System.Collections.Generic.Dictionary<string, string>(orig.Length);
					for (int i = 0; i < orig.Length; i++) {
						// A repeated original string makes Dictionary.Add throw ArgumentException.
						dico.Add(orig[i], trans[i]);
					}
					
					messages = dico;
				}
				return messages;
			}
		}

		public void Init()
		{
			this.swappedBytes = false;
			stream = null;
			Dispose();
			reader = null;
		}
		
		public void Init(string filePath)
		{
			Init();
			// A missing asset leaves stream and reader null, so Messages returns null.
			moBytes = Resources.Load<TextAsset>(filePath);
			if(moBytes != null)
			{
				stream = new MemoryStream(moBytes.bytes);
				reader = new BinaryReader(stream);
			}
		}
		
		public void Dispose() 
		{
			if(reader != null)
				reader.Close();
		}
		
		private string[] GetStrings(uint numberOfStrings, uint offset)
		{
			List<string> values = new List<string>();

			for (uint i = 0; i < numberOfStrings; i++) {
				// Each table entry is 8 bytes, a length then an absolute offset; entry 2 starts at
				// offset + 16.
				stream.Seek(offset + (i*8), SeekOrigin.Begin);
				
				uint length = swap(reader.ReadUInt32());
				uint stringOffset = swap(reader.ReadUInt32());
				
				stream.Seek(stringOffset, SeekOrigin.Begin);
				
				byte[] tmp = reader.ReadBytes((int)length);
				string value = Encoding.UTF8.GetString(tmp);
				values.Add(value);
			}
			return values.ToArray();
		}
		
		uint swap(uint ui)
		{
		    // Reverses all four bytes when needed: 0x11223344 becomes 0x44332211.
		    return (swappedBytes)? 
		        (ui << 24 | (ui & 0xff00) << 8 | (ui >> 8) & 0xff00 | ui >> 24) 
		        : ui;
		}
	}
}
