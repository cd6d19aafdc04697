#!/usr/bin/env bash
# Builds the poll and serves its site on http://127.0.0.1:8080 (nginx in front of fastcgi-mono-server4)
# until stopped with Ctrl+C. The site's working list file, site/App_Data/PollSite.xml, is made from the
# shipped src/PollSite.xml at first start and kept across restarts.
set -eu
cd "$(dirname "$0")"
dotnet build src/SOLSADEX.OpinionPoll.csproj -nologo -v quiet
mkdir -p site/App_Data
[ -f site/App_Data/PollSite.xml ] || cp src/PollSite.xml site/App_Data/PollSite.xml

run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    client_body_temp_path $run;
    server {
        listen 127.0.0.1:8080;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_index Default.aspx;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME $PWD/site\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9081;
        }
    }
}
CONF
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$PWD/site" /socket=tcp:127.0.0.1:9081 &
trap 'kill $! 2>/dev/null; rm -rf "$run"' EXIT
echo "Serving http://127.0.0.1:8080/Default.aspx (voting) and http://127.0.0.1:8080/Admin.aspx (administration)"
nginx -c "$run/nginx.conf" -g 'daemon off;'
