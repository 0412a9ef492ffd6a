namespace Helper
{
	//	@brief This class keeps an integer in memory with its odd and even bits swapped and the odd bits inverted.
	public class SInt
	{
		const int ODD = 0x55555555;//!< A binary filter. Filters odd bits 1010101010101010101010101010101 = 1431655765
		const int EVEN = unchecked((int)0xAAAAAAAA);//!< A binary filter. Filters even bits 10101010101010101010101010101010 = 2863311530
		int encoded;

		//! Constructor.
		/*!
			Sets the number to zero.
		*/
		public SInt()
		{
			this.setZero();
		}

		//! Sets class member to zero
		/*!
			Means calling set(0);
		*/
		public void setZero()
		{
			this.set(0);
		}

		//! Sets class member to value
		/*!
			@param value the full integer to set this class to.
		*/
		public void set(int value)
		{
			// Bit 2k+1 of value goes inverted to bit 2k, and bit 2k goes to bit 2k+1. For example,
			// set(0) stores 0x55555555, not 0.
			this.encoded = (~(value >> 1) & ODD) | ((value << 1) & EVEN);
		}

		//! Get the value from the class member.
		public int get()
		{
			// The sign bit that the arithmetic shift brings into bit 31 is dropped by the ODD
			// mask, so negative values decode correctly.
			return ((this.encoded >> 1) & ODD) | (~(this.encoded << 1) & EVEN);
		}

		//! Adds value to the stored number.
		public void add(int value)
		{
			// Overflow wraps around, because C# arithmetic is unchecked by default.
			this.set(this.get() + value);
		}

		//! Returns this member.
		/*!
			@return the encoded integer of this member.
		*/
		public int getEncoded()
		{
			return this.encoded;
		}

		//! Encodes an integer.
		/*!
			@param value the int to encode.
			@return the encoded int.
		*/
		public static int encode(int value)
		{
			// Same mapping as set, so after set(v), getEncoded() equals encode(v).
			return (~(value >> 1) & ODD) | ((value << 1) & EVEN);
		}

		//! Decodes an encoded integer.
		/*!
			@param encoded the int to decode.
			@return the decoded int.
		*/
		public static int decode(int encoded)
		{
			return ((encoded >> 1) & ODD) | (~(encoded << 1) & EVEN);
		}
	}
}
