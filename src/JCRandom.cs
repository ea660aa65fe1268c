/*
 * Generates pseudo-random numbers with the WELL512 algorithm over one static 16-word state shared
 * by every caller. Init must run before use: it seeds word 0, then fills all 16 words by calling
 * Pop. The GetRand overloads turn Pop's output into non-negative ints or ranges.
 */
using UnityEngine;

public class JCRandom
{
    private static uint[] m_State = new uint[16];
    private static uint m_Index = 0;

    public static void Init(uint Seed)
    {
        System.Array.Clear(m_State, 0, m_State.Length);
        m_Index = 0;
        m_State[0] = Seed;
        for (int i = 0; i < 16; i++)
        {
            m_State[i] = Pop();
        }
    }

    // WELL512
    public static uint Pop()
    {
        // The index is masked with 15, so the ring wraps; moving it by 15 steps it back one slot
        // each call.
        uint a = m_State[m_Index];
        uint b;
        uint c = m_State[(m_Index + 13) & 15];

        b = a ^ c ^ (a << 16) ^ (c << 15);
        c = m_State[(m_Index + 9) & 15];
        c ^= (c >> 11);
        a = m_State[m_Index] = b ^ c;

        uint d = a ^ ((a << 5) & 0xda442d24U);

        m_Index = (m_Index + 15) & 15;
        a = m_State[m_Index];
        m_State[m_Index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
        return m_State[m_Index];
    }

    public static int GetRand()
    {
        // Clearing the sign bit gives 0 to 2147483647.
        return (int)Pop() & 0x7fffffff;
    }

    public static int GetRand(int Min, int Max)
    {
        // Max is exclusive. Min 2 and Max 10 give GetRand()%8+2, in 2..9. A negative Min, or a
        // range under 2 such as 3 and 4, returns Min.
        if (Min < 0 || Min + 1 >= Max)
        {
            return Min;
        }

        return GetRand() % (Max - Min) + Min;
    }

    public static int GetRand(int Max)
    {
        if (Max == 0)
        {
            return 0;
        }
		// The dividend is never negative, so a negative Max gives 0 to |Max|-1.
		return GetRand() % Max;
    }
}
