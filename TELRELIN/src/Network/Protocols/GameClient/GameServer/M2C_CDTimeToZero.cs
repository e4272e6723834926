/*
 * Defines a message with no fields of its own. Packing writes an optional 32-bit ID and then
 * whatever the base class packs, and unpacking reads them back in the same order. The text form
 * wraps the base text in braces with a trailing comma, and parsing strips that wrapper.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_CDTimeToZero : ProtocolBase
	{
		public M2C_CDTimeToZero()
		{
			ID = ProtocolID.M2C_CDTimeToZero;
        }
        
        public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();
			if (packID)
			{
				Packer.PackU32((uint)ID);
			}
			// The members come after the ID, so DefaultUnpack must read the ID first whenever
			// DefaultPack wrote it.
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}
        
        
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			// Records how far the unpacker read.
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
        
        public override string DefaultToString()
		{
			string text = base.DefaultToString();
            if (text != string.Empty)
            {
                // For example, base text "a" becomes "{a},".
                text = "{" + text + "},";
            }
            else
            {
                text = "{},";
            }
            return text;
		}
		public override bool DefaultParse(ref string text)
		{
			
			// Empty text counts as success, and nothing is consumed.
			if (text == string.Empty)
			{
				return true;
			}
			// If the text does not start with '{', nothing is consumed and true is still returned.
			if (text[0] == '{')
			{
				text = text.Substring(1);
				if (!base.DefaultParse(ref text))
				{
					return false;
				}

				int pos;
				// This cuts past the first "}," after the base class's part. If no "}," is found,
				// the text stays as the base class left it.
				pos = text.IndexOf("},");
				if (pos >= 0)
				{
					text = text.Substring(pos + 2);
				}
			}
			
			return true;
        }

	}
}
