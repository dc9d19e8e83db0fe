/*
 * Maps the projects table through sqlite-net. Each call asks the stored delegate for a connection,
 * so the repository holds no connection of its own and uses whatever the delegate returns at that
 * moment. Reads are materialized into lists, and Save chooses insert or update from the id.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AlnoNo.Database.Entities;
using SQLite;

namespace AlnoNo.Database.Repositories
{
    /// <summary>
    /// The projects table in SQLite
    /// </summary>
    public class ProjectRepository : IProjectRepository
    {
        /// <summary>
        /// Invoked on every operation, not once in the constructor, so the connection can be opened
        /// after the repository is built.
        /// </summary>
        private readonly Func<SQLiteConnection> _connection;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">supplies the open database connection</param>
        public ProjectRepository(Func<SQLiteConnection> connection)
        {
            _connection = connection;
        }

        /// <inheritdoc />
        public List<ProjectEntity> GetAll()
        {
            return _connection().Table<ProjectEntity>().ToList();
        }

        /// <inheritdoc />
        public List<ProjectEntity> GetAllOrdered<TKey>(OrderDirection direction, Expression<Func<ProjectEntity, TKey>> orderBy)
        {
            var table = _connection().Table<ProjectEntity>();
            // The same key expression serves both directions, and sqlite-net translates it into
            // the query instead of sorting in memory.
            var query = direction == OrderDirection.Asc ? table.OrderBy(orderBy) : table.OrderByDescending(orderBy);
            return query.ToList();
        }

        /// <inheritdoc />
        public void Save(ProjectEntity project)
        {
            // Id 0 marks a project that is not stored yet. sqlite-net's Insert writes the
            // auto-increment id back into the object, so saving the same instance again updates
            // it.
            if (project.Id == 0)
            {
                _connection().Insert(project);
            }
            else
            {
                _connection().Update(project);
            }
        }

        /// <inheritdoc />
        public void Delete(ProjectEntity project)
        {
            // Only the id is used, so the other fields of the passed entity do not matter.
            _connection().Delete<ProjectEntity>(project.Id);
        }

        /// <inheritdoc />
        public IEnumerable<ProjectEntity> Query(Expression<Func<ProjectEntity, bool>> predicate)
        {
            return _connection().Table<ProjectEntity>().Where(predicate).ToList();
        }
    }
}
