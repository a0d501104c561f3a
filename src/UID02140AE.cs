/*
 * Carries one PTERMTM record, with its code and first name mapped to table columns, between the
 * screen view, the UID02140AM business calls and the UID02140AUI handlers. Alongside the record it
 * holds status and activity codes, a Wxf object, security and audit fields, and the Exceptions
 * list that the handlers check after each business call. DATA_STATUS_CODE starts as "Unproven",
 * and OnRetrieve takes a retrieved entity only once it reads "Verified". PK_DATA turns the code
 * into the encoded key that the PICKUP branch of OnRetrieve splits back into PTERM_CODE.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	public class UID02140AE : EntityObject
	{
		private string _PTERM_CODE = "";
		/// <summary>
		/// Bound to PTERMTM.PTERM_CODE and starts empty; PK_DATA reads it, and the PICKUP and
		/// ACTIVETAB branches of OnRetrieve set it.
		/// </summary>
		[AttributeMapping( TableName="PTERMTM",  ColumnName="PTERM_CODE" )]
		public string PTERM_CODE
		{
			get { return _PTERM_CODE; }
			set { _PTERM_CODE = value; }

		}

		private string _PTERM_NAME01 = "";
		[AttributeMapping( TableName="PTERMTM",  ColumnName="PTERM_NAME01" )]
		public string PTERM_NAME01
		{
			get { return _PTERM_NAME01; }
			set { _PTERM_NAME01 = value; }

		}

		/// <summary>
		/// A public field created with the entity, so handlers can read Count without a null check;
		/// an empty list is what lets OnDefault, OnUpdate, OnAddNew and OnDelete commit, and every
		/// handler hands this list to the view.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();

		private string _DATA_ATVT_CODE = "";
		public string DATA_ATVT_CODE
		{
			get { return _DATA_ATVT_CODE; }
			set { _DATA_ATVT_CODE = value; }

		}
		
		/// <summary>
		/// The handlers treat only "Verified" as a usable retrieve result, so an entity that keeps
		/// this default never replaces the view's entity in OnRetrieve.
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven";
		public string DATA_STATUS_CODE
		{
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }

		}
		
		private string _ATVT_CODE = "";
		public string ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}

		private string _P_DATA = "";
		public string P_DATA
		{
			get { return _P_DATA; }
			set { _P_DATA = value; }
		}

		/// <summary>
		/// Created with the entity, so the getter returns an object unless a caller assigns null.
		/// </summary>
		private Wxf _Wxf = new Wxf();
		public Wxf Wxf
		{
			get{return _Wxf;}
			set{_Wxf = value;}
		}

		/// <summary>
		/// Encodes the key as Base64 of "PTERM_CODE=&lt;code&gt;"; for code "30" the encoded text
		/// is the Base64 of "PTERM_CODE=30". The PICKUP decoding reads this shape.
		/// </summary>
		public string PK_DATA {
			get { return ZZGeneral.Base64Encoder("PTERM_CODE=" + PTERM_CODE); }
		}		

		#region CARDINFO
			/* USECURITY_CODE */
			/// <summary>
			/// セキュリティコード
			/// </summary>
			private string _USECURITY_CODE1 = "";
			public string USECURITY_CODE1
			{
				get { return _USECURITY_CODE1; }
				set { _USECURITY_CODE1 = value; }			
			}

			/* USECURITY_CODE */
			/// <summary>
			/// セキュリティコード
			/// </summary>
			private string _USECURITY_CODE2 = "";
			public string USECURITY_CODE2
			{
				get { return _USECURITY_CODE2; }
				set { _USECURITY_CODE2 = value; }			
			}

			/* USECURITY_CODE */
			/// <summary>
			/// セキュリティコード
			/// </summary>
			private string _USECURITY_CODE3 = "";
			public string USECURITY_CODE3
			{
				get { return _USECURITY_CODE3; }
				set { _USECURITY_CODE3 = value; }			
			}

			/* USECURITY_CODE */
			/// <summary>
			/// セキュリティコード
			/// </summary>
			private string _USECURITY_CODE4 = "";
			public string USECURITY_CODE4
			{
				get { return _USECURITY_CODE4; }
				set { _USECURITY_CODE4 = value; }			
			}

			/* USECURITY_CODE */
			/// <summary>
			/// セキュリティコード
			/// </summary>
			private string _USECURITY_CODE5 = "";
			public string USECURITY_CODE5
			{
				get { return _USECURITY_CODE5; }
				set { _USECURITY_CODE5 = value; }			
			}

			/* USECURITY_CODE */
			/// <summary>
			/// セキュリティコード
			/// </summary>
			private string _USECURITY_CODE6 = "";
			public string USECURITY_CODE6
			{
				get { return _USECURITY_CODE6; }
				set { _USECURITY_CODE6 = value; }			
			}

			/* USECURITY_RIGHT */
			/// <summary>
			/// セキュリティコード：権限
			/// </summary>
			private int _USECURITY_RIGHT = 50;
			public int USECURITY_RIGHT
			{
				get { return _USECURITY_RIGHT; }
				set { _USECURITY_RIGHT = value; }				
			}

			/// <summary>
			/// The audit values are plain strings with no AttributeMapping, unlike PTERM_CODE and
			/// PTERM_NAME01.
			/// </summary>
			private string _UZADD_DATE = "";
			public string UZADD_DATE
			{
				get { return _UZADD_DATE; }
				set { _UZADD_DATE = value; }
			}

			private string _UZADD_USER = "";
			public string UZADD_USER
			{
				get { return _UZADD_USER; }
				set { _UZADD_USER = value; }
			}

			private string _UZCHG_DATE = "";
			public string UZCHG_DATE
			{
				get { return _UZCHG_DATE; }
				set { _UZCHG_DATE = value; }
			}

		private string _UZCHG_USER = "";
		public string UZCHG_USER
		{
			get { return _UZCHG_USER; }
			set { _UZCHG_USER = value; }
		}
		#endregion		

		/// <summary>
		/// All defaults come from the field initializers above.
		/// </summary>
		public UID02140AE()
		{
		}
	}
}
