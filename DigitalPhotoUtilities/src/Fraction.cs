using System;


namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Serializable, so the field names and defaults are part of any saved state.
	/// </summary>
	[Serializable]
	public class Fraction
	{
		int numerator=0;
		int denominator=1;

		public int Numerator{
			get{return numerator;}
			set{numerator=value;}
		}
		public int Denominator{
			get{return denominator;}
			set{denominator=value;}
		}
		/// <summary>
		/// A zero denominator yields 0/1 rather than throwing; any sign is kept as given.
		/// </summary>
		public Fraction(int num, int denom){

			if(denom==0){
				Numerator=0;
				Denominator=1;
				return;
			}
				
			Numerator=num;
			Denominator=denom;
		}

		public static implicit operator float(Fraction frac){
			return (float)frac.Numerator / frac.Denominator;
		}
		public static explicit operator double(Fraction frac){
			return (double)frac.Numerator / frac.Denominator;
		}
		public static implicit operator string(Fraction frac){

			return frac.ToString();
		}
		/// <summary>
		/// Exposure form: 10/2500 prints "1/250", 3/4 prints "3/4" in lowest terms, 5/2 prints "2.5"
		/// with one decimal, and 0 over anything prints "0".
		/// </summary>
		public override string ToString(){
			if(Numerator==0)
				return "0";
			if(Denominator==1)
				return string.Format("{0}",Numerator);
			// Guidelines tells us to use this form.
			if(System.Math.Abs(Numerator)<Denominator){
				if(Denominator%Numerator!=0){
					Fraction lowest=reduce();
					return string.Format("{0}/{1}",lowest.Numerator,lowest.Denominator);
				}
				if(Numerator<0)
					return string.Format("-1/{0}",System.Math.Abs(Denominator/Numerator));
				else
					return string.Format("1/{0}",(Denominator/Numerator));
			}
			return ((float)this).ToString("F1");			
		}

		/// <summary>
		/// reduce fraction to lowest terms.
		/// </summary>
		private Fraction reduce(){
			int num=Numerator;
			int denom=Denominator;
			//
			//	If any negative values, save the sign on the numerator only.
			//
			if(denom<0){
				num *= -1;
				denom *= -1;
			}
	
			//
			//	Find gcd(num,denom)
			//
			int d=prim_gcd(System.Math.Abs(num),denom);
			num /= d;
			denom /= d;
			return new Fraction(num,denom);
					
		}

		/// <summary>
		/// Euclid's algorithm; n must be non-zero. prim_gcd(12, 18) gives 6.
		/// </summary>
		private static int prim_gcd(int m, int n){
			while(true) {
				int a=m % n;
				if(a == 0)
					return n;
				m = n;
				n = a;
			}
		}


		/// <summary>
		/// Returns 1 when either input is 0; gcd(8, 12) swaps to 12, 8 and gives 4.
		/// </summary>
		public static int gcd(int m, int n){

			bool cont=true;
			int d=-1;
			
			//
			//	Watch out for div by 0.
			//
			if(m==0 || n == 0)
				return 1;
			
			//
			//	Swap numerators if necessary so the larger
			//	numerator is in the left posistion
			//
			if(n>m){
				n-=m;
				m+=n;
				n=m-n; //does the swap
				
			}

			do {
				d=m%n; //use mod as remainder after division
				if(d==0) {
					cont=false;
				}
				else {
					m=n;
					n=d;
				}
			} while (cont);

			
			//
			//	Watch out for divide by 0.
			//
			if(n==0)
				return 1;
			
			return n;
		}



		public Fraction invert(){

			// Inverting a zero fraction gives 0/1, because the constructor replaces a zero
			// denominator.
			return new Fraction(Denominator,Numerator);

		}

		//
		//	Static operators
		//
		public static Fraction operator+(Fraction f1, Fraction f2){

			//
			//	Add the "cross products" of the two fractions and create the
			//	new denominator by multiplying the existing two, then reduce
			//	by gcd to put in lowest terms.
			return new Fraction(	(f1.Numerator * f2.Denominator) + (f2.Numerator * f1.Denominator),
								  f1.Denominator * f2.Denominator).reduce();
		}

		public static Fraction operator-(Fraction f1, Fraction f2){

			//
			//	Same as for addition except subtract the "cross products"
			//
			return new Fraction(	(f1.Numerator * f2.Denominator) - (f2.Numerator * f1.Denominator),
								  f1.Denominator * f2.Denominator).reduce();
		}

		/// <summary>
		/// Products are int and unchecked, so large terms wrap before reduce sees them.
		/// </summary>
		public static Fraction operator*(Fraction f1, Fraction f2){

			//
			//	Just multiply the numbers.
			return new Fraction(	f1.Numerator * f2.Numerator,
								  f1.Denominator * f2.Denominator).reduce();
		}
		/// <summary>
		/// Dividing by a zero fraction gives 0/1 through the constructor, not an exception.
		/// </summary>
		public static Fraction operator/(Fraction f1, Fraction f2){

			//
			//	multiply by the "flip" of of it.
			return new Fraction(	f1.Numerator * f2.Denominator,
								  f1.Denominator * f2.Numerator).reduce();
		}
	}
}
