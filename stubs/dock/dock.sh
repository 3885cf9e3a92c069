#!/bin/sh
# Stands in for the dock (a device reached by SSH): sshd runs this script as the ForceCommand of
# every login to the dock account, with the dock's command in $SSH_ORIGINAL_COMMAND.
# State dir $DOCK_STATE (default /tmp/wifidock-dock): ssid, freq (MHz), mac (the dock's mac in the
# radio-environment file), radio (path of that file), reboot_delay (seconds, default 2), log.
# Commands: get_ssid, get_freq, set_ssid <ssid>, set_freq <MHz>, reboot. set_* keep pending
# values; reboot takes the dock's records off the air and brings them back with the new values.
S="${DOCK_STATE:-/tmp/wifidock-dock}"

# Rewrites the radio file with the output of the awk program $1 (run with -v m=<mac> plus $2..).
# The new text replaces the file in one step where the dock may do so, so a reader never sees it
# half written; otherwise (e.g. a root-owned file in sticky /tmp) it is written over in place.
rewrite_radio()
{
    prog=$1; shift
    radio=$(cat "$S/radio")
    awk -v m="$(cat "$S/mac")" "$@" "$prog" "$radio" > "$S/radio.tmp" || return 1
    chmod 666 "$S/radio.tmp"
    mv -f "$S/radio.tmp" "$radio" 2>/dev/null || cat "$S/radio.tmp" > "$radio"
    rm -f "$S/radio.tmp"
}
# awk: d is 1 for a record of the dock (a field mac=<mac>).
IS_DOCK='{ r = $0; sub(/^[^ ]* /, ";", r); d = index(r ";", ";mac=" m ";") > 0 }'

printf '%s\n' "$SSH_ORIGINAL_COMMAND" >> "$S/log"
cmd=${SSH_ORIGINAL_COMMAND%% *}
arg=${SSH_ORIGINAL_COMMAND#"$cmd"}
arg=${arg# }

case "$cmd" in
    get_ssid|get_freq)
        cat "$S/${cmd#get_}"
        ;;
    set_ssid|set_freq)
        case "$cmd:$arg" in
            *: | *\ * | set_freq:*[!0-9]*) echo "ERR bad value: $arg" >&2; exit 1 ;;
        esac
        printf '%s\n' "$arg" > "$S/${cmd#set_}.pending"
        echo OK
        ;;
    reboot)
        for k in ssid freq; do
            [ -f "$S/$k.pending" ] && mv -f "$S/$k.pending" "$S/$k.new" || cp -f "$S/$k" "$S/$k.new"
        done
        awk -v m="$(cat "$S/mac")" "$IS_DOCK d" "$(cat "$S/radio")" > "$S/records"
        rewrite_radio "$IS_DOCK !d"
        delay=$(cat "$S/reboot_delay" 2>/dev/null || echo 2)
        # Back on the air after the reboot: the saved records with the new name and frequency.
        (
            sleep "$delay"
            ssid=$(cat "$S/ssid.new"); freq=$(cat "$S/freq.new")
            rewrite_radio '{ print } END { while ((getline l < f) > 0) {
                    k = substr(l, 1, index(l, " ")); n = split(substr(l, length(k) + 1), a, ";"); l = k
                    for (i = 1; i <= n; i++) {
                        if (a[i] ~ /^name=/) a[i] = "name=" s
                        else if (a[i] ~ /^khz=/) a[i] = "khz=" (z * 1000)
                        l = l (i > 1 ? ";" : "") a[i]
                    }
                    print l } }' -v f="$S/records" -v s="$ssid" -v z="$freq"
            mv -f "$S/freq.new" "$S/freq"; mv -f "$S/ssid.new" "$S/ssid"
        ) </dev/null >/dev/null 2>&1 &
        echo OK
        ;;
    *)
        echo "ERR unknown command: $cmd" >&2
        exit 1
        ;;
esac
