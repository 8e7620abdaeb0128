/*
 * Registers an Entity Framework Core migration for the SqliteDb context; the Migration attribute's
 * identifier sets its position in the applied order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using galneTra.Data.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations {

	using Base = Migration;

	[DbContext( typeof( SqliteDb ) )]
	[Migration( "20240301172403_XFeedB01" )]
	/// <summary>
	/// Date: 2024/03/01.
	/// </summary>
	public partial class XFeedB01 : Base {

		/// <summary>
		/// EF Core creates migrations through a public parameterless constructor, which this empty
		/// one provides.
		/// </summary>
		public XFeedB01()
		{ }

	} // XFeedB01

} // galneTra.Data.Sqlite.Migrations
