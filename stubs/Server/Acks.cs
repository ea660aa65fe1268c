// Stand-in for the game's login server and game server: the plain answer to a request it has
// no rule for: the ack class (request type + 1) with its fields at their defaults, the same
// callback id, result 0. A type with no class gets a header-only packet of that type.
using System;

namespace StandInServer
{
	public static class Acks
	{
		public static short AckType(short requestType)
		{
			return (short)(requestType + 1);
		}

		public static void SendEmpty(PacketCatalog catalog, Session session, short requestType, short callbackID)
		{
			SendEmpty(catalog, session, requestType, callbackID, 0);
		}

		public static void SendEmpty(PacketCatalog catalog, Session session, short requestType, short callbackID, short error)
		{
			short ackType = AckType(requestType);
			Type t = catalog.Pick(ackType, "Ack");
			if (t == null)
			{
				session.SendHeader(ackType, error, callbackID);
				return;
			}
			session.Send(catalog.Create(t), ackType, error, callbackID);
		}
	}
}
