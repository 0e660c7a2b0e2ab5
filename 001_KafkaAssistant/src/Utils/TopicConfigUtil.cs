/*
 * Looks up a Kafka configuration key and returns a two-element string array: a default-value text
 * and a description. There is one lookup for topic-level keys and one for broker-level keys. Each
 * lookup lowercases the key and matches it against a switch of lowercase string labels. It returns
 * a newly built array whose element 0 is the literal written in that case and whose element 1 is
 * read from Properties.Resources. A key with no matching case yields two empty strings rather than
 * null or an exception. The two methods share no state and neither calls the other, so they can be
 * called in any order.
 */
namespace KafkaAssistant.Utils
{
    /// <summary>
    /// The class has no fields and only static methods, so nothing is kept between calls and
    /// callers reach the methods through the type name. Keeping topic and broker tables in separate
    /// switches lets the same key appear in both with its own description resource.
    /// compression.type, min.insync.replicas and unclean.leader.election.enable are such keys.
    /// </summary>
    public class TopicConfigUtil
    {
        /// <summary>
        /// Returns { default, description } for a topic-level key, with element 1 taken from a
        /// TopicConfig_ resource. A null configItem throws NullReferenceException at ToLower before
        /// any matching happens. An empty or unmatched key reaches the default branch and returns
        /// two empty strings. The array is created fresh on every call, so a caller may overwrite
        /// its elements without changing what a later call returns.
        /// </summary>
        public static string[] GetTopicDefaultValueAndDesc(string configItem)
        {
            // Lowercasing first makes the match ignore the caller's casing: "Retention.MS" becomes
            // "retention.ms" and hits that case. Only the lowered text is compared, so every case
            // label must be written in lowercase, or that label can never match. Spaces are not
            // trimmed, so " retention.ms" with a leading space falls through to the default
            // branch.
            switch (configItem.ToLower())
            {
                // Only the matched case builds its array, so each call reads just one resource
                // string. The other Properties.Resources members named in this switch are not
                // touched for that call.
                case "cleanup.policy":
                    return new string[] { "delete", Properties.Resources.TopicConfig_cleanup_policy };
                // Element 0 mixes word, number and boolean texts, and "producer" is a plain word.
                // No single parse fits all keys, so a caller must know the key before converting
                // element 0.
                case "compression.type":
                    return new string[] { "producer", Properties.Resources.TopicConfig_compression_type };
                // Defaults are kept exactly as typed and are never parsed here. "86400000" reaches
                // the caller as text, and any numeric check or arithmetic is left to whoever reads
                // element 0.
                case "delete.retention.ms":
                    return new string[] { "86400000", Properties.Resources.TopicConfig_delete_retention_ms };
                case "file.delete.delay.ms":
                    return new string[] { "60000", Properties.Resources.TopicConfig_file_delete_delay_ms };
                // "9223372036854775807" is the decimal text of long.MaxValue, so a caller parsing
                // it needs a 64-bit type. int.Parse on it throws OverflowException, while
                // long.Parse returns long.MaxValue. The same text recurs below for flush.ms,
                // max.compaction.lag.ms and message.timestamp.difference.max.ms.
                case "flush.messages":
                    return new string[] { "9223372036854775807", Properties.Resources.TopicConfig_flush_messages };
                case "flush.ms":
                    return new string[] { "9223372036854775807", Properties.Resources.TopicConfig_flush_ms };
                // An empty default here is still a matched entry, and element 1 is filled from
                // this key's resource. follower and leader replication throttled replicas both
                // take this form.
                case "follower.replication.throttled.replicas":
                    return new string[] { "", Properties.Resources.TopicConfig_follower_replication_throttled_replicas };
                case "index.interval.bytes":
                    return new string[] { "4096", Properties.Resources.TopicConfig_index_interval_bytes };
                case "leader.replication.throttled.replicas":
                    return new string[] { "", Properties.Resources.TopicConfig_leader_replication_throttled_replicas };
                case "max.compaction.lag.ms":
                    return new string[] { "9223372036854775807", Properties.Resources.TopicConfig_max_compaction_lag_ms };
                // max.message.bytes shares the "1048588" text with the broker key
                // message.max.bytes. The two literals are matched and returned independently, so
                // editing one leaves the other unchanged.
                case "max.message.bytes":
                    return new string[] { "1048588", Properties.Resources.TopicConfig_max_message_bytes };
                // Element 0 here is a sentence rather than a value. Code that parses element 0 as
                // a number or a version will not succeed on this key and has to treat element 0 as
                // display text.
                case "message.format.version":
                    return new string[] { "Change with kafka version", Properties.Resources.TopicConfig_message_format_version };
                case "message.timestamp.difference.max.ms":
                    return new string[] { "9223372036854775807", Properties.Resources.TopicConfig_message_timestamp_difference_max_ms };
                // "CreateTime" keeps its mixed case in the result. Only the incoming key is
                // lowercased, never the defaults, so every returned text comes back exactly as
                // written.
                case "message.timestamp.type":
                    return new string[] { "CreateTime", Properties.Resources.TopicConfig_message_timestamp_type };
                // "0.5" is a fraction written with a dot as decimal separator. Parsing it with
                // CultureInfo.InvariantCulture reads it as one half. A culture whose decimal
                // separator is a comma reads the dot differently and gives a different number.
                case "min.cleanable.dirty.ratio":
                    return new string[] { "0.5", Properties.Resources.TopicConfig_min_cleanable_dirty_ratio };
                // A default of "0" is an ordinary text like any other. Nothing in this method
                // treats zero specially, and segment.jitter.ms below returns the same text.
                case "min.compaction.lag.ms":
                    return new string[] { "0", Properties.Resources.TopicConfig_min_compaction_lag_ms };
                case "min.insync.replicas":
                    return new string[] { "1", Properties.Resources.TopicConfig_min_insync_replicas };
                // Boolean defaults are the lowercase texts "false" and "true". bool.Parse compares
                // case-insensitively, so bool.Parse("false") gives false and the lowercase
                // spelling needs no adjustment.
                case "preallocate":
                    return new string[] { "false", Properties.Resources.TopicConfig_preallocate };
                // "-1" is returned as text with a leading minus sign. Any meaning of a negative
                // value belongs to the reader of element 0, not to this method.
                case "retention.bytes":
                    return new string[] { "-1", Properties.Resources.TopicConfig_retention_bytes };
                case "retention.ms":
                    return new string[] { "604800000", Properties.Resources.TopicConfig_retention_ms };
                // "1073741824" is 2^30, below int.MaxValue (2147483647), so int.Parse succeeds
                // here, unlike the long.MaxValue texts above.
                case "segment.bytes":
                    return new string[] { "1073741824", Properties.Resources.TopicConfig_segment_bytes };
                case "segment.index.bytes":
                    return new string[] { "10485760", Properties.Resources.TopicConfig_segment_index_bytes };
                case "segment.jitter.ms":
                    return new string[] { "0", Properties.Resources.TopicConfig_segment_jitter_ms };
                // segment.ms and retention.ms both return "604800000", but as separate literals.
                // Neither case refers to the other.
                case "segment.ms":
                    return new string[] { "604800000", Properties.Resources.TopicConfig_segment_ms };
                // This key also appears in the broker table with a BrokerConfig_ description and
                // the same "false" default. A call here reads only the TopicConfig_ resource.
                case "unclean.leader.election.enable":
                    return new string[] { "false", Properties.Resources.TopicConfig_unclean_leader_election_enable };
                // The topic table spells this key message.downconversion.enable, while the broker
                // table matches log.message.downconversion.enable. Passing the broker spelling to
                // this method falls through to the default branch.
                case "message.downconversion.enable":
                    return new string[] { "true", Properties.Resources.TopicConfig_message_downconversion_enable };
                // Reached for any key without a case above, including the empty string and
                // broker-only keys such as "broker.id". Returning two empty strings instead of
                // null lets callers index [0] and [1] without a null check. An empty element 0
                // alone does not show that the key was unmatched, since several matched keys
                // return "" there too.
                default:
                    return new string[] { string.Empty, string.Empty };
            }
        }

        /// <summary>
        /// The broker-level counterpart has the same array shape, lowercasing rule and empty-pair
        /// fallback, with element 1 drawn from BrokerConfig_ resources. Its key set differs, so a
        /// topic-only key such as "retention.ms" returns two empty strings here. A null configItem
        /// again throws at ToLower.
        /// </summary>
        public static string[] GetBrokerDefaultValueAndDesc(string configItem)
        {
            // C# rejects duplicate constant case labels at compile time. Adding a key that already
            // exists anywhere in this long switch therefore fails the build instead of shadowing
            // the earlier entry.
            switch (configItem.ToLower())
            {
                // The cases form three alphabetical runs rather than one. The first ends at
                // zookeeper.set.acl, and the others start at broker.heartbeat.interval.ms and at
                // alter.config.policy.class.name. Order has no effect on matching, so a new key
                // can go anywhere, but searching for an existing key must cover the whole switch.
                case "advertised.host.name":
                    return new string[] { "", Properties.Resources.BrokerConfig_advertised_host_name };
                case "advertised.port":
                    return new string[] { "", Properties.Resources.BrokerConfig_advertised_port };
                case "advertised.listeners":
                    return new string[] { "", Properties.Resources.BrokerConfig_advertised_listeners };
                case "auto.create.topics.enable":
                    return new string[] { "true", Properties.Resources.BrokerConfig_auto_create_topics_enable };
                case "auto.leader.rebalance.enable":
                    return new string[] { "true", Properties.Resources.BrokerConfig_auto_leader_rebalance_enable };
                case "background.threads":
                    return new string[] { "10", Properties.Resources.BrokerConfig_background_threads };
                case "broker.id":
                    // broker.id returns "-1" as text, and node.id below does the same. The method
                    // gives the negative text no special handling.
                    return new string[] { "-1", Properties.Resources.BrokerConfig_broker_id };
                // The label repeats the topic table's compression.type, which is allowed because
                // each method has its own switch. This call reads the BrokerConfig_ resource.
                case "compression.type":
                    return new string[] { "producer", Properties.Resources.BrokerConfig_compression_type };
                case "control.plane.listener.name":
                    return new string[] { "", Properties.Resources.BrokerConfig_control_plane_listener_name };
                case "controller.listener.names":
                    return new string[] { "", Properties.Resources.BrokerConfig_controller_listener_names };
                case "controller.quorum.election.backoff.max.ms":
                    return new string[] { "1000", Properties.Resources.BrokerConfig_controller_quorum_election_backoff_max_ms };
                case "controller.quorum.election.timeout.ms":
                    return new string[] { "1000", Properties.Resources.BrokerConfig_controller_quorum_election_timeout_ms };
                case "controller.quorum.fetch.timeout.ms":
                    return new string[] { "2000", Properties.Resources.BrokerConfig_controller_quorum_fetch_timeout_ms };
                case "controller.quorum.voters":
                    return new string[] { "", Properties.Resources.BrokerConfig_controller_quorum_voters };
                case "delete.topic.enable":
                    return new string[] { "true", Properties.Resources.BrokerConfig_delete_topic_enable };
                case "leader.imbalance.check.interval.seconds":
                    return new string[] { "300", Properties.Resources.BrokerConfig_leader_imbalance_check_interval_seconds };
                case "leader.imbalance.per.broker.percentage":
                    return new string[] { "10", Properties.Resources.BrokerConfig_leader_imbalance_per_broker_percentage };
                case "listeners":
                    return new string[] { "PLAINTEXT://:9092", Properties.Resources.BrokerConfig_listeners };
                case "log.dir":
                    // log.dir has a path default while log.dirs returns an empty default. They are
                    // separate cases and neither lookup falls back to the other.
                    return new string[] { "/tmp/kafka-logs", Properties.Resources.BrokerConfig_log_dir };
                case "log.dirs":
                    return new string[] { "", Properties.Resources.BrokerConfig_log_dirs };
                case "log.flush.interval.messages":
                    return new string[] { "9223372036854775807", Properties.Resources.BrokerConfig_log_flush_interval_messages };
                // log.flush.interval.messages returns the long.MaxValue text, while this key
                // returns empty text. Element 0 is never derived from a related key.
                case "log.flush.interval.ms":
                    return new string[] { "", Properties.Resources.BrokerConfig_log_flush_interval_ms };
                case "log.flush.offset.checkpoint.interval.ms":
                    return new string[] { "60000", Properties.Resources.BrokerConfig_log_flush_offset_checkpoint_interval_ms };
                case "log.flush.scheduler.interval.ms":
                    return new string[] { "9223372036854775807", Properties.Resources.BrokerConfig_log_flush_scheduler_interval_ms };
                case "log.flush.start.offset.checkpoint.interval.ms":
                    return new string[] { "60000", Properties.Resources.BrokerConfig_log_flush_start_offset_checkpoint_interval_ms };
                case "log.retention.bytes":
                    return new string[] { "-1", Properties.Resources.BrokerConfig_log_retention_bytes };
                case "log.retention.hours":
                    return new string[] { "168", Properties.Resources.BrokerConfig_log_retention_hours };
                // Among log.retention.hours, .minutes and .ms, only hours has a non-empty default
                // ("168"). The method does not convert between units or fill one from another, so
                // a caller asking for minutes or ms receives "".
                case "log.retention.minutes":
                    return new string[] { "", Properties.Resources.BrokerConfig_log_retention_minutes };
                case "log.retention.ms":
                    return new string[] { "", Properties.Resources.BrokerConfig_log_retention_ms };
                case "log.roll.hours":
                    return new string[] { "168", Properties.Resources.BrokerConfig_log_roll_hours };
                case "log.roll.jitter.hours":
                    return new string[] { "0", Properties.Resources.BrokerConfig_log_roll_jitter_hours };
                // log.roll follows the same pattern: hours and jitter hours have texts ("168",
                // "0"), while the ms forms here and below return "". Nothing is computed from the
                // hours entries.
                case "log.roll.jitter.ms":
                    return new string[] { "", Properties.Resources.BrokerConfig_log_roll_jitter_ms };
                case "log.roll.ms":
                    return new string[] { "", Properties.Resources.BrokerConfig_log_roll_ms };
                case "log.segment.bytes":
                    return new string[] { "1073741824", Properties.Resources.BrokerConfig_log_segment_bytes };
                case "log.segment.delete.delay.ms":
                    return new string[] { "60000", Properties.Resources.BrokerConfig_log_segment_delete_delay_ms };
                case "message.max.bytes":
                    return new string[] { "1048588", Properties.Resources.BrokerConfig_message_max_bytes };
                case "metadata.log.dir":
                    return new string[] { "", Properties.Resources.BrokerConfig_metadata_log_dir };
                case "metadata.log.max.record.bytes.between.snapshots":
                    return new string[] { "20971520", Properties.Resources.BrokerConfig_metadata_log_max_record_bytes_between_snapshots };
                case "metadata.log.segment.bytes":
                    return new string[] { "1073741824", Properties.Resources.BrokerConfig_metadata_log_segment_bytes };
                case "metadata.log.segment.ms":
                    return new string[] { "604800000", Properties.Resources.BrokerConfig_metadata_log_segment_ms };
                case "metadata.max.retention.bytes":
                    return new string[] { "-1", Properties.Resources.BrokerConfig_metadata_max_retention_bytes };
                case "metadata.max.retention.ms":
                    return new string[] { "604800000", Properties.Resources.BrokerConfig_metadata_max_retention_ms };
                // min.insync.replicas returns "1" in both tables. The literals are independent, so
                // the two can drift apart if only one is edited.
                case "min.insync.replicas":
                    return new string[] { "1", Properties.Resources.BrokerConfig_min_insync_replicas };
                case "node.id":
                    return new string[] { "-1", Properties.Resources.BrokerConfig_node_id };
                case "num.io.threads":
                    return new string[] { "8", Properties.Resources.BrokerConfig_num_io_threads };
                case "num.network.threads":
                    return new string[] { "3", Properties.Resources.BrokerConfig_num_network_threads };
                case "num.recovery.threads.per.data.dir":
                    return new string[] { "1", Properties.Resources.BrokerConfig_num_recovery_threads_per_data_dir };
                case "num.replica.alter.log.dirs.threads":
                    return new string[] { "", Properties.Resources.BrokerConfig_num_replica_alter_log_dirs_threads };
                case "num.replica.fetchers":
                    return new string[] { "1", Properties.Resources.BrokerConfig_num_replica_fetchers };
                case "offset.metadata.max.bytes":
                    return new string[] { "4096", Properties.Resources.BrokerConfig_offset_metadata_max_bytes };
                case "offsets.commit.required.acks":
                    // offsets.commit.required.acks is another negative default returned as plain
                    // text. Parsing it as an unsigned type would fail on the minus sign.
                    return new string[] { "-1", Properties.Resources.BrokerConfig_offsets_commit_required_acks };
                case "offsets.commit.timeout.ms":
                    return new string[] { "5000", Properties.Resources.BrokerConfig_offsets_commit_timeout_ms };
                case "offsets.load.buffer.size":
                    return new string[] { "5242880", Properties.Resources.BrokerConfig_offsets_load_buffer_size };
                case "offsets.retention.check.interval.ms":
                    return new string[] { "600000", Properties.Resources.BrokerConfig_offsets_retention_check_interval_ms };
                case "offsets.retention.minutes":
                    return new string[] { "10080", Properties.Resources.BrokerConfig_offsets_retention_minutes };
                case "offsets.topic.compression.codec":
                    // The compression codec default is the text "0", not a codec name. It is
                    // returned like any other literal, with no mapping to a name.
                    return new string[] { "0", Properties.Resources.BrokerConfig_offsets_topic_compression_codec };
                case "offsets.topic.num.partitions":
                    return new string[] { "50", Properties.Resources.BrokerConfig_offsets_topic_num_partitions };
                case "offsets.topic.replication.factor":
                    return new string[] { "3", Properties.Resources.BrokerConfig_offsets_topic_replication_factor };
                case "offsets.topic.segment.bytes":
                    return new string[] { "104857600", Properties.Resources.BrokerConfig_offsets_topic_segment_bytes };
                case "process.roles":
                    return new string[] { "", Properties.Resources.BrokerConfig_process_roles };
                case "queued.max.requests":
                    return new string[] { "500", Properties.Resources.BrokerConfig_queued_max_requests };
                case "replica.fetch.min.bytes":
                    return new string[] { "1", Properties.Resources.BrokerConfig_replica_fetch_min_bytes };
                case "replica.fetch.wait.max.ms":
                    return new string[] { "500", Properties.Resources.BrokerConfig_replica_fetch_wait_max_ms };
                case "replica.high.watermark.checkpoint.interval.ms":
                    return new string[] { "5000", Properties.Resources.BrokerConfig_replica_high_watermark_checkpoint_interval_ms };
                case "replica.lag.time.max.ms":
                    return new string[] { "30000", Properties.Resources.BrokerConfig_replica_lag_time_max_ms };
                case "replica.socket.receive.buffer.bytes":
                    return new string[] { "65536", Properties.Resources.BrokerConfig_replica_socket_receive_buffer_bytes };
                case "replica.socket.timeout.ms":
                    return new string[] { "30000", Properties.Resources.BrokerConfig_replica_socket_timeout_ms };
                case "request.timeout.ms":
                    return new string[] { "30000", Properties.Resources.BrokerConfig_request_timeout_ms };
                case "sasl.mechanism.controller.protocol":
                    // Mechanism names such as "GSSAPI" are uppercase texts returned verbatim. The
                    // lowercasing applies only to the incoming key.
                    return new string[] { "GSSAPI", Properties.Resources.BrokerConfig_sasl_mechanism_controller_protocol };
                case "socket.receive.buffer.bytes":
                    return new string[] { "102400", Properties.Resources.BrokerConfig_socket_receive_buffer_bytes };
                case "socket.request.max.bytes":
                    return new string[] { "104857600", Properties.Resources.BrokerConfig_socket_request_max_bytes };
                case "socket.send.buffer.bytes":
                    return new string[] { "102400", Properties.Resources.BrokerConfig_socket_send_buffer_bytes };
                case "transaction.max.timeout.ms":
                    return new string[] { "900000", Properties.Resources.BrokerConfig_transaction_max_timeout_ms };
                case "transaction.state.log.load.buffer.size":
                    return new string[] { "5242880", Properties.Resources.BrokerConfig_transaction_state_log_load_buffer_size };
                case "transaction.state.log.min.isr":
                    return new string[] { "2", Properties.Resources.BrokerConfig_transaction_state_log_min_isr };
                case "transaction.state.log.num.partitions":
                    return new string[] { "50", Properties.Resources.BrokerConfig_transaction_state_log_num_partitions };
                case "transaction.state.log.replication.factor":
                    return new string[] { "3", Properties.Resources.BrokerConfig_transaction_state_log_replication_factor };
                case "transaction.state.log.segment.bytes":
                    return new string[] { "104857600", Properties.Resources.BrokerConfig_transaction_state_log_segment_bytes };
                case "transactional.id.expiration.ms":
                    return new string[] { "604800000", Properties.Resources.BrokerConfig_transactional_id_expiration_ms };
                case "unclean.leader.election.enable":
                    return new string[] { "false", Properties.Resources.BrokerConfig_unclean_leader_election_enable };
                case "zookeeper.connect":
                    // zookeeper.connect and zookeeper.connection.timeout.ms both return empty
                    // defaults, while other zookeeper.* keys below carry texts such as "10" or
                    // "18000".
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_connect };
                case "zookeeper.connection.timeout.ms":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_connection_timeout_ms };
                case "zookeeper.max.in.flight.requests":
                    return new string[] { "10", Properties.Resources.BrokerConfig_zookeeper_max_in_flight_requests };
                case "zookeeper.session.timeout.ms":
                    return new string[] { "18000", Properties.Resources.BrokerConfig_zookeeper_session_timeout_ms };
                case "zookeeper.set.acl":
                    return new string[] { "false", Properties.Resources.BrokerConfig_zookeeper_set_acl };
                case "broker.heartbeat.interval.ms":
                    return new string[] { "2000", Properties.Resources.BrokerConfig_broker_heartbeat_interval_ms };
                case "broker.id.generation.enable":
                    return new string[] { "true", Properties.Resources.BrokerConfig_broker_id_generation_enable };
                case "broker.rack":
                    return new string[] { "", Properties.Resources.BrokerConfig_broker_rack };
                case "broker.session.timeout.ms":
                    return new string[] { "9000", Properties.Resources.BrokerConfig_broker_session_timeout_ms };
                case "connections.max.idle.ms":
                    return new string[] { "600000", Properties.Resources.BrokerConfig_connections_max_idle_ms };
                case "connections.max.reauth.ms":
                    return new string[] { "0", Properties.Resources.BrokerConfig_connections_max_reauth_ms };
                case "controlled.shutdown.enable":
                    return new string[] { "true", Properties.Resources.BrokerConfig_controlled_shutdown_enable };
                case "controlled.shutdown.max.retries":
                    return new string[] { "3", Properties.Resources.BrokerConfig_controlled_shutdown_max_retries };
                case "controlled.shutdown.retry.backoff.ms":
                    return new string[] { "5000", Properties.Resources.BrokerConfig_controlled_shutdown_retry_backoff_ms };
                case "controller.quorum.append.linger.ms":
                    return new string[] { "25", Properties.Resources.BrokerConfig_controller_quorum_append_linger_ms };
                case "controller.quorum.request.timeout.ms":
                    return new string[] { "2000", Properties.Resources.BrokerConfig_controller_quorum_request_timeout_ms };
                case "controller.socket.timeout.ms":
                    return new string[] { "30000", Properties.Resources.BrokerConfig_controller_socket_timeout_ms };
                case "default.replication.factor":
                    return new string[] { "1", Properties.Resources.BrokerConfig_default_replication_factor };
                case "delegation.token.expiry.time.ms":
                    return new string[] { "86400000", Properties.Resources.BrokerConfig_delegation_token_expiry_time_ms };
                // The token key and secret entries return an empty element 0, so only their
                // description is available from this lookup.
                case "delegation.token.master.key":
                    return new string[] { "", Properties.Resources.BrokerConfig_delegation_token_master_key };
                case "delegation.token.max.lifetime.ms":
                    return new string[] { "604800000", Properties.Resources.BrokerConfig_delegation_token_max_lifetime_ms };
                case "delegation.token.secret.key":
                    return new string[] { "", Properties.Resources.BrokerConfig_delegation_token_secret_key };
                case "delete.records.purgatory.purge.interval.requests":
                    return new string[] { "1", Properties.Resources.BrokerConfig_delete_records_purgatory_purge_interval_requests };
                case "fetch.max.bytes":
                    return new string[] { "57671680", Properties.Resources.BrokerConfig_fetch_max_bytes };
                case "fetch.purgatory.purge.interval.requests":
                    return new string[] { "1000", Properties.Resources.BrokerConfig_fetch_purgatory_purge_interval_requests };
                case "group.initial.rebalance.delay.ms":
                    return new string[] { "3000", Properties.Resources.BrokerConfig_group_initial_rebalance_delay_ms };
                case "group.max.session.timeout.ms":
                    return new string[] { "1800000", Properties.Resources.BrokerConfig_group_max_session_timeout_ms };
                case "group.max.size":
                    // "2147483647" is int.MaxValue text, so int.Parse accepts it exactly. The same
                    // text is returned for max.connection.creation.rate, max.connections and
                    // max.connections.per.ip.
                    return new string[] { "2147483647", Properties.Resources.BrokerConfig_group_max_size };
                case "group.min.session.timeout.ms":
                    return new string[] { "6000", Properties.Resources.BrokerConfig_group_min_session_timeout_ms };
                case "initial.broker.registration.timeout.ms":
                    return new string[] { "60000", Properties.Resources.BrokerConfig_initial_broker_registration_timeout_ms };
                case "inter.broker.listener.name":
                    return new string[] { "", Properties.Resources.BrokerConfig_inter_broker_listener_name };
                case "inter.broker.protocol.version":
                    return new string[] { "", Properties.Resources.BrokerConfig_inter_broker_protocol_version };
                case "log.cleaner.backoff.ms":
                    return new string[] { "15000", Properties.Resources.BrokerConfig_log_cleaner_backoff_ms };
                // "134217728" is 2^27 and fits in an int, as does "524288" for
                // log.cleaner.io.buffer.size below.
                case "log.cleaner.dedupe.buffer.size":
                    return new string[] { "134217728", Properties.Resources.BrokerConfig_log_cleaner_dedupe_buffer_size };
                case "log.cleaner.delete.retention.ms":
                    return new string[] { "86400000", Properties.Resources.BrokerConfig_log_cleaner_delete_retention_ms };
                case "log.cleaner.enable":
                    return new string[] { "true", Properties.Resources.BrokerConfig_log_cleaner_enable };
                case "log.cleaner.io.buffer.load.factor":
                    // "0.9" is a dotted decimal text, like "0.05" and "0.8" for the sasl jitter
                    // and window-factor keys. Invariant-culture parsing reads them as written.
                    return new string[] { "0.9", Properties.Resources.BrokerConfig_log_cleaner_io_buffer_load_factor };
                case "log.cleaner.io.buffer.size":
                    return new string[] { "524288", Properties.Resources.BrokerConfig_log_cleaner_io_buffer_size };
                case "log.cleaner.io.max.bytes.per.second":
                    // "1.7976931348623157E308" is the round-trip text of double.MaxValue in
                    // exponent form. double.Parse with the invariant culture accepts the exponent
                    // and returns double.MaxValue. An integer parse of this text fails.
                    return new string[] { "1.7976931348623157E308", Properties.Resources.BrokerConfig_log_cleaner_io_max_bytes_per_second };
                case "log.cleaner.max.compaction.lag.ms":
                    return new string[] { "9223372036854775807", Properties.Resources.BrokerConfig_log_cleaner_max_compaction_lag_ms };
                case "log.cleaner.min.cleanable.ratio":
                    return new string[] { "0.5", Properties.Resources.BrokerConfig_log_cleaner_min_cleanable_ratio };
                case "log.cleaner.min.compaction.lag.ms":
                    return new string[] { "0", Properties.Resources.BrokerConfig_log_cleaner_min_compaction_lag_ms };
                case "log.cleaner.threads":
                    return new string[] { "1", Properties.Resources.BrokerConfig_log_cleaner_threads };
                // The broker table names this key log.cleanup.policy, while the topic table uses
                // cleanup.policy. Passing "cleanup.policy" here reaches the default branch.
                case "log.cleanup.policy":
                    return new string[] { "delete", Properties.Resources.BrokerConfig_log_cleanup_policy };
                case "log.index.interval.bytes":
                    return new string[] { "4096", Properties.Resources.BrokerConfig_log_index_interval_bytes };
                case "log.index.size.max.bytes":
                    return new string[] { "10485760", Properties.Resources.BrokerConfig_log_index_size_max_bytes };
                case "log.message.format.version":
                    return new string[] { "", Properties.Resources.BrokerConfig_log_message_format_version };
                case "log.message.timestamp.difference.max.ms":
                    return new string[] { "9223372036854775807", Properties.Resources.BrokerConfig_log_message_timestamp_difference_max_ms };
                case "log.message.timestamp.type":
                    return new string[] { "CreateTime", Properties.Resources.BrokerConfig_log_message_timestamp_type };
                case "log.preallocate":
                    return new string[] { "false", Properties.Resources.BrokerConfig_log_preallocate };
                case "log.retention.check.interval.ms":
                    return new string[] { "300000", Properties.Resources.BrokerConfig_log_retention_check_interval_ms };
                case "max.connection.creation.rate":
                    return new string[] { "2147483647", Properties.Resources.BrokerConfig_max_connection_creation_rate };
                case "max.connections":
                    return new string[] { "2147483647", Properties.Resources.BrokerConfig_max_connections };
                case "max.connections.per.ip":
                    return new string[] { "2147483647", Properties.Resources.BrokerConfig_max_connections_per_ip };
                case "max.connections.per.ip.overrides":
                    return new string[] { "", Properties.Resources.BrokerConfig_max_connections_per_ip_overrides };
                case "max.incremental.fetch.session.cache.slots":
                    return new string[] { "1000", Properties.Resources.BrokerConfig_max_incremental_fetch_session_cache_slots };
                case "num.partitions":
                    return new string[] { "1", Properties.Resources.BrokerConfig_num_partitions };
                // Both password encoder secret keys return an empty element 0, so only their
                // descriptions come from this lookup.
                case "password.encoder.old.secret":
                    return new string[] { "", Properties.Resources.BrokerConfig_password_encoder_old_secret };
                case "password.encoder.secret":
                    return new string[] { "", Properties.Resources.BrokerConfig_password_encoder_secret };
                case "principal.builder.class":
                    return new string[] { "org.apache.kafka.common.security.authenticator.DefaultKafkaPrincipalBu", Properties.Resources.BrokerConfig_principal_builder_class };
                case "producer.purgatory.purge.interval.requests":
                    return new string[] { "1000", Properties.Resources.BrokerConfig_producer_purgatory_purge_interval_requests };
                case "queued.max.request.bytes":
                    return new string[] { "-1", Properties.Resources.BrokerConfig_queued_max_request_bytes };
                case "replica.fetch.backoff.ms":
                    return new string[] { "1000", Properties.Resources.BrokerConfig_replica_fetch_backoff_ms };
                case "replica.fetch.max.bytes":
                    return new string[] { "1048576", Properties.Resources.BrokerConfig_replica_fetch_max_bytes };
                case "replica.fetch.response.max.bytes":
                    return new string[] { "10485760", Properties.Resources.BrokerConfig_replica_fetch_response_max_bytes };
                case "replica.selector.class":
                    return new string[] { "", Properties.Resources.BrokerConfig_replica_selector_class };
                case "reserved.broker.max.id":
                    return new string[] { "1000", Properties.Resources.BrokerConfig_reserved_broker_max_id };
                case "sasl.client.callback.handler.class":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_client_callback_handler_class };
                case "sasl.enabled.mechanisms":
                    return new string[] { "GSSAPI", Properties.Resources.BrokerConfig_sasl_enabled_mechanisms };
                case "sasl.jaas.config":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_jaas_config };
                case "sasl.kerberos.kinit.cmd":
                    // The default is a path text returned as written, with no check that the file
                    // exists.
                    return new string[] { "/usr/bin/kinit", Properties.Resources.BrokerConfig_sasl_kerberos_kinit_cmd };
                case "sasl.kerberos.min.time.before.relogin":
                    return new string[] { "60000", Properties.Resources.BrokerConfig_sasl_kerberos_min_time_before_relogin };
                case "sasl.kerberos.principal.to.local.rules":
                    return new string[] { "DEFAULT", Properties.Resources.BrokerConfig_sasl_kerberos_principal_to_local_rules };
                case "sasl.kerberos.service.name":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_kerberos_service_name };
                case "sasl.kerberos.ticket.renew.jitter":
                    return new string[] { "0.05", Properties.Resources.BrokerConfig_sasl_kerberos_ticket_renew_jitter };
                case "sasl.kerberos.ticket.renew.window.factor":
                    return new string[] { "0.8", Properties.Resources.BrokerConfig_sasl_kerberos_ticket_renew_window_factor };
                case "sasl.login.callback.handler.class":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_login_callback_handler_class };
                case "sasl.login.class":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_login_class };
                case "sasl.login.refresh.buffer.seconds":
                    return new string[] { "300", Properties.Resources.BrokerConfig_sasl_login_refresh_buffer_seconds };
                case "sasl.login.refresh.min.period.seconds":
                    return new string[] { "60", Properties.Resources.BrokerConfig_sasl_login_refresh_min_period_seconds };
                case "sasl.login.refresh.window.factor":
                    return new string[] { "0.8", Properties.Resources.BrokerConfig_sasl_login_refresh_window_factor };
                case "sasl.login.refresh.window.jitter":
                    return new string[] { "0.05", Properties.Resources.BrokerConfig_sasl_login_refresh_window_jitter };
                case "sasl.mechanism.inter.broker.protocol":
                    return new string[] { "GSSAPI", Properties.Resources.BrokerConfig_sasl_mechanism_inter_broker_protocol };
                case "sasl.oauthbearer.jwks.endpoint.url":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_oauthbearer_jwks_endpoint_url };
                case "sasl.oauthbearer.token.endpoint.url":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_oauthbearer_token_endpoint_url };
                case "sasl.server.callback.handler.class":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_server_callback_handler_class };
                case "security.inter.broker.protocol":
                    return new string[] { "PLAINTEXT", Properties.Resources.BrokerConfig_security_inter_broker_protocol };
                case "socket.connection.setup.timeout.max.ms":
                    return new string[] { "30000", Properties.Resources.BrokerConfig_socket_connection_setup_timeout_max_ms };
                case "socket.connection.setup.timeout.ms":
                    return new string[] { "10000", Properties.Resources.BrokerConfig_socket_connection_setup_timeout_ms };
                case "ssl.cipher.suites":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_cipher_suites };
                case "ssl.client.auth":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_client_auth };
                case "ssl.enabled.protocols":
                    // "TLSv1.2" is returned verbatim, and ssl.protocol below gives the same text.
                    // No protocol list is split or validated here.
                    return new string[] { "TLSv1.2", Properties.Resources.BrokerConfig_ssl_enabled_protocols };
                case "ssl.key.password":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_key_password };
                case "ssl.keymanager.algorithm":
                    return new string[] { "SunX509", Properties.Resources.BrokerConfig_ssl_keymanager_algorithm };
                case "ssl.keystore.certificate.chain":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_keystore_certificate_chain };
                case "ssl.keystore.key":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_keystore_key };
                case "ssl.keystore.location":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_keystore_location };
                case "ssl.keystore.password":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_keystore_password };
                case "ssl.keystore.type":
                    return new string[] { "JKS", Properties.Resources.BrokerConfig_ssl_keystore_type };
                case "ssl.protocol":
                    return new string[] { "TLSv1.2", Properties.Resources.BrokerConfig_ssl_protocol };
                case "ssl.provider":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_provider };
                case "ssl.trustmanager.algorithm":
                    return new string[] { "PKIX", Properties.Resources.BrokerConfig_ssl_trustmanager_algorithm };
                case "ssl.truststore.certificates":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_truststore_certificates };
                case "ssl.truststore.location":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_truststore_location };
                case "ssl.truststore.password":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_truststore_password };
                case "ssl.truststore.type":
                    return new string[] { "JKS", Properties.Resources.BrokerConfig_ssl_truststore_type };
                // The label is all lowercase while the resource member keeps "clientCnxnSocket"
                // casing. This label must stay lowercase, because configItem is lowercased before
                // matching, so input spelled "zookeeper.clientCnxnSocket" still lands here.
                case "zookeeper.clientcnxnsocket":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_clientCnxnSocket };
                case "zookeeper.ssl.client.enable":
                    return new string[] { "false", Properties.Resources.BrokerConfig_zookeeper_ssl_client_enable };
                case "zookeeper.ssl.keystore.location":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_ssl_keystore_location };
                case "zookeeper.ssl.keystore.password":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_ssl_keystore_password };
                case "zookeeper.ssl.keystore.type":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_ssl_keystore_type };
                case "zookeeper.ssl.truststore.location":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_ssl_truststore_location };
                case "zookeeper.ssl.truststore.password":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_ssl_truststore_password };
                case "zookeeper.ssl.truststore.type":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_ssl_truststore_type };
                case "alter.config.policy.class.name":
                    return new string[] { "", Properties.Resources.BrokerConfig_alter_config_policy_class_name };
                case "alter.log.dirs.replication.quota.window.num":
                    return new string[] { "1", Properties.Resources.BrokerConfig_alter_log_dirs_replication_quota_window_num };
                case "alter.log.dirs.replication.quota.window.size.seconds":
                    return new string[] { "1", Properties.Resources.BrokerConfig_alter_log_dirs_replication_quota_window_size_seconds };
                case "authorizer.class.name":
                    return new string[] { "", Properties.Resources.BrokerConfig_authorizer_class_name };
                case "client.quota.callback.class":
                    return new string[] { "", Properties.Resources.BrokerConfig_client_quota_callback_class };
                case "connection.failed.authentication.delay.ms":
                    return new string[] { "100", Properties.Resources.BrokerConfig_connection_failed_authentication_delay_ms };
                case "controller.quorum.retry.backoff.ms":
                    return new string[] { "20", Properties.Resources.BrokerConfig_controller_quorum_retry_backoff_ms };
                case "controller.quota.window.num":
                    return new string[] { "11", Properties.Resources.BrokerConfig_controller_quota_window_num };
                case "controller.quota.window.size.seconds":
                    return new string[] { "1", Properties.Resources.BrokerConfig_controller_quota_window_size_seconds };
                case "create.topic.policy.class.name":
                    return new string[] { "", Properties.Resources.BrokerConfig_create_topic_policy_class_name };
                case "delegation.token.expiry.check.interval.ms":
                    return new string[] { "3600000", Properties.Resources.BrokerConfig_delegation_token_expiry_check_interval_ms };
                case "kafka.metrics.polling.interval.secs":
                    return new string[] { "10", Properties.Resources.BrokerConfig_kafka_metrics_polling_interval_secs };
                case "kafka.metrics.reporters":
                    return new string[] { "", Properties.Resources.BrokerConfig_kafka_metrics_reporters };
                case "listener.security.protocol.map":
                    // The whole map is one string. Splitting it on ',' gives four entries, such as
                    // "SSL:SSL", and splitting each entry on ':' gives a listener name and a
                    // protocol. The method does none of this splitting.
                    return new string[] { "PLAINTEXT:PLAINTEXT,SSL:SSL,SASL_PLAINTEXT:SASL_PLAINTEXT,SASL_SSL:SASL_SSL", Properties.Resources.BrokerConfig_listener_security_protocol_map };
                case "log.message.downconversion.enable":
                    return new string[] { "true", Properties.Resources.BrokerConfig_log_message_downconversion_enable };
                case "metric.reporters":
                    return new string[] { "", Properties.Resources.BrokerConfig_metric_reporters };
                case "metrics.num.samples":
                    return new string[] { "2", Properties.Resources.BrokerConfig_metrics_num_samples };
                case "metrics.recording.level":
                    return new string[] { "INFO", Properties.Resources.BrokerConfig_metrics_recording_level };
                case "metrics.sample.window.ms":
                    return new string[] { "30000", Properties.Resources.BrokerConfig_metrics_sample_window_ms };
                case "password.encoder.cipher.algorithm":
                    // The slashes are part of one value, so element 0 is the single text
                    // "AES/CBC/PKCS5Padding", not three items.
                    return new string[] { "AES/CBC/PKCS5Padding", Properties.Resources.BrokerConfig_password_encoder_cipher_algorithm };
                case "password.encoder.iterations":
                    return new string[] { "4096", Properties.Resources.BrokerConfig_password_encoder_iterations };
                case "password.encoder.key.length":
                    return new string[] { "128", Properties.Resources.BrokerConfig_password_encoder_key_length };
                case "password.encoder.keyfactory.algorithm":
                    return new string[] { "", Properties.Resources.BrokerConfig_password_encoder_keyfactory_algorithm };
                case "quota.window.num":
                    return new string[] { "11", Properties.Resources.BrokerConfig_quota_window_num };
                case "quota.window.size.seconds":
                    return new string[] { "1", Properties.Resources.BrokerConfig_quota_window_size_seconds };
                case "replication.quota.window.num":
                    return new string[] { "11", Properties.Resources.BrokerConfig_replication_quota_window_num };
                case "replication.quota.window.size.seconds":
                    return new string[] { "1", Properties.Resources.BrokerConfig_replication_quota_window_size_seconds };
                case "sasl.login.connect.timeout.ms":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_login_connect_timeout_ms };
                case "sasl.login.read.timeout.ms":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_login_read_timeout_ms };
                case "sasl.login.retry.backoff.max.ms":
                    return new string[] { "10000", Properties.Resources.BrokerConfig_sasl_login_retry_backoff_max_ms };
                case "sasl.login.retry.backoff.ms":
                    return new string[] { "100", Properties.Resources.BrokerConfig_sasl_login_retry_backoff_ms };
                case "sasl.oauthbearer.clock.skew.seconds":
                    return new string[] { "30", Properties.Resources.BrokerConfig_sasl_oauthbearer_clock_skew_seconds };
                case "sasl.oauthbearer.expected.audience":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_oauthbearer_expected_audience };
                case "sasl.oauthbearer.expected.issuer":
                    return new string[] { "", Properties.Resources.BrokerConfig_sasl_oauthbearer_expected_issuer };
                case "sasl.oauthbearer.jwks.endpoint.refresh.ms":
                    return new string[] { "3600000", Properties.Resources.BrokerConfig_sasl_oauthbearer_jwks_endpoint_refresh_ms };
                case "sasl.oauthbearer.jwks.endpoint.retry.backoff.max.ms":
                    return new string[] { "10000", Properties.Resources.BrokerConfig_sasl_oauthbearer_jwks_endpoint_retry_backoff_max_ms };
                case "sasl.oauthbearer.jwks.endpoint.retry.backoff.ms":
                    return new string[] { "100", Properties.Resources.BrokerConfig_sasl_oauthbearer_jwks_endpoint_retry_backoff_ms };
                case "sasl.oauthbearer.scope.claim.name":
                    return new string[] { "scope", Properties.Resources.BrokerConfig_sasl_oauthbearer_scope_claim_name };
                case "sasl.oauthbearer.sub.claim.name":
                    return new string[] { "sub", Properties.Resources.BrokerConfig_sasl_oauthbearer_sub_claim_name };
                case "security.providers":
                    return new string[] { "", Properties.Resources.BrokerConfig_security_providers };
                case "ssl.endpoint.identification.algorithm":
                    // This default is lowercase "https", while
                    // zookeeper.ssl.endpoint.identification.algorithm returns uppercase "HTTPS".
                    // Defaults are not case-normalized, so comparing these two texts needs a
                    // case-insensitive comparison.
                    return new string[] { "https", Properties.Resources.BrokerConfig_ssl_endpoint_identification_algorithm };
                case "ssl.engine.factory.class":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_engine_factory_class };
                case "ssl.principal.mapping.rules":
                    return new string[] { "DEFAULT", Properties.Resources.BrokerConfig_ssl_principal_mapping_rules };
                case "ssl.secure.random.implementation":
                    return new string[] { "", Properties.Resources.BrokerConfig_ssl_secure_random_implementation };
                case "transaction.abort.timed.out.transaction.cleanup.interval.ms":
                    return new string[] { "10000", Properties.Resources.BrokerConfig_transaction_abort_timed_out_transaction_cleanup_interval_ms };
                case "transaction.remove.expired.transaction.cleanup.interval.ms":
                    return new string[] { "3600000", Properties.Resources.BrokerConfig_transaction_remove_expired_transaction_cleanup_interval_ms };
                case "zookeeper.ssl.cipher.suites":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_ssl_cipher_suites };
                case "zookeeper.ssl.crl.enable":
                    return new string[] { "false", Properties.Resources.BrokerConfig_zookeeper_ssl_crl_enable };
                case "zookeeper.ssl.enabled.protocols":
                    return new string[] { "", Properties.Resources.BrokerConfig_zookeeper_ssl_enabled_protocols };
                case "zookeeper.ssl.endpoint.identification.algorithm":
                    return new string[] { "HTTPS", Properties.Resources.BrokerConfig_zookeeper_ssl_endpoint_identification_algorithm };
                case "zookeeper.ssl.ocsp.enable":
                    return new string[] { "false", Properties.Resources.BrokerConfig_zookeeper_ssl_ocsp_enable };
                case "zookeeper.ssl.protocol":
                    return new string[] { "TLSv1.2", Properties.Resources.BrokerConfig_zookeeper_ssl_protocol };
                case "zookeeper.sync.time.ms":
                    return new string[] { "2000", Properties.Resources.BrokerConfig_zookeeper_sync_time_ms };
                // Reached for keys with no broker case, including topic-only keys such as
                // "segment.ms" and "cleanup.policy". Like the topic fallback, it returns two empty
                // strings rather than null, so callers can index both elements without a null
                // check.
                default:
                    return new string[] { string.Empty, string.Empty };
            }
        }
    }
}
